/// <summary>
/// What a hero box thumbnail (CharThumbnail) shows: the hero, its sprite and its attribute.
/// </summary>
public class BoxHeroInfo
{
	public int mHeroID;
	public string mSpriteName = string.Empty;
	public string mAttribute = string.Empty;
}
