/// <summary>
/// Held by the test scene's script beside its BezierPath; nothing is asked of it.
/// </summary>
public class BeizerClass
{
}
