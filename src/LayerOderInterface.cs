/// <summary>
/// A popup on LayerOderManager's stack; the back key goes to the topmost one.
/// </summary>
public interface LayerOderInterface
{
	void OnBack();
}
