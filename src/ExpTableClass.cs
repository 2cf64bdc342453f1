/// <summary>
/// One row of the member level table (SHD.TBSH_EXP): what a level needs and what it allows.
/// </summary>
public class ExpTableClass
{
	public int m_nEXP_SQ;			// the level
	public int m_nNEED_EXP;
	public int m_nMAX_EXP;
	public int m_nMAX_MANA;
	public int m_nMAX_FND_DECK;
}
