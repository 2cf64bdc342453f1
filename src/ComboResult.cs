/// <summary>
/// Plain pair of an attribute number and a bubble count.
/// </summary>
public class ComboResult
{
	public int mAttribute;

	public int mBubbleCount;
}
