/// <summary>
/// The deck's slots, numbered as CMData.GetDeckHeroMSQ takes them.
/// </summary>
public static class HeroDBManager
{
	public enum HERO_POSITION_TYPE
	{
		KNIGHT_LEADER = 1,
		BUG_LEADER = 2,
		KNIGHT1 = 3,
		KNIGHT2 = 4,
		KNIGHT3 = 5,
	}
}
