/// <summary>
/// A hero's step in the collection book (TBMB_DOGAM.DG_LV, HeroClass.m_UnkownStep).
/// </summary>
public enum DogamState
{
	Unknown = 0,
	Battled = 1,
	Owened = 2,
}
