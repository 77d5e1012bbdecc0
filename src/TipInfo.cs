/// <summary>
/// A tip queued by TipsManager and shown through Msg_Tips: mode 1 is a level tip, 2 the
/// task-complete banner.
/// </summary>
public class TipInfo
{
	public string txt;
	public int mode;
}
