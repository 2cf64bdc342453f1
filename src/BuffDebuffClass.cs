/// <summary>
/// One buff on the party or debuff on an enemy: the hero whose skill made it, the skill, and the
/// turns it has left.
/// </summary>
public class BuffDebuffClass
{
	public HeroClass m_classHero;
	public SkillClass m_classSkill;
	public int m_nBuffDebuffTurn;

	// A new or renewed effect lasts the skill's turns plus the hero's added turns, as AddBuff
	// renews one.
	public void SetBuffDebuff(HeroClass hero, SkillClass skill)
	{
		m_classHero = hero;
		m_classSkill = skill;
		m_nBuffDebuffTurn = skill.m_nSkillContinueTurn + hero.m_nAddContinueTurn;
	}
}
