/// <summary>
/// How much of a hero is shown (HeroClass.m_UnkownStep): a locked hero is known but not held.
/// </summary>
public enum eHEROSTEP
{
	UNKNOWN = 0,
	LOCKED = 1,
	OWNED = 2,
}
