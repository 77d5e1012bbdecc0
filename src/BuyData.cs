/// <summary>
/// What BuySurePanel sells: BuyType 1 is a one-round arrow (arrowData[id]), 2 the bow sight
/// (comData[id]).
/// </summary>
public class BuyData
{
	public int BuyType;
	public int id;
	public int price;
}
