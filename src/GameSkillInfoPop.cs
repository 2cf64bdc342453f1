/*
 * Fills a hero info panel with name, attribute, attack, skill name and a turn count. Each value is
 * written to a main label and then copied to its BG twin. A hero with skill index 0 skips the
 * skill lookup and gets text 90061 in both skill lines.
 */
using UnityEngine;

public class GameSkillInfoPop : MonoBehaviour {

	public UILabel Text_HeroName;
	public UILabel Text_HeroATT; //속성
	public UILabel Text_HeroATK; //공격력
	public UILabel Text_HeroSkillName;
	public UILabel Text_HeroSkillTurn;

	public UILabel Text_HeroNameBG;
	public UILabel Text_HeroATTBG;
	public UILabel Text_HeroATKBG;
	public UILabel Text_HeroSkillNameBG;
	public UILabel Text_HeroSkillTurnBG;

	public GameObject MainAni;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetHeroInfo( HeroClass hero )
	{
		//name
		Text_HeroName.text = CMData.instance.GetText(hero.m_nHeroNameSQ);
		Text_HeroNameBG.text = Text_HeroName.text;

		//att
		Text_HeroATT.text = CMData.instance.GetText(91015) + " : " + CMData.instance.GetText(GameManager.instance.GetIntNameText(hero.m_sAtt));
		Text_HeroATTBG.text = Text_HeroATT.text;

		//Atk
		Text_HeroATK.text = CMData.instance.GetText(91012) + " : " + GameManager.instance.GetNumToString(hero.GetHeroATK());
		Text_HeroATKBG.text = Text_HeroATK.text;

		// Zero marks a hero without a skill; any other index is passed to GetNormalSkill.
		if(hero.m_nSkillIndex != 0)
		{
			SkillClass attack = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

			//skill name
			Text_HeroSkillName.text = CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(attack.m_nSkillNameSQ);
			Text_HeroSkillNameBG.text = Text_HeroSkillName.text;

			//count
			int SkillTurn = hero.m_nSkillUseTurn - hero.m_nCurrentSkillTurn;
			Text_HeroSkillTurn.text = CMData.instance.GetText(90026) + " : " + SkillTurn.ToString();
			Text_HeroSkillTurnBG.text = Text_HeroSkillTurn.text;
		}
		else
		{
			Text_HeroSkillName.text = CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(90061);
			Text_HeroSkillNameBG.text = Text_HeroSkillName.text;

			Text_HeroSkillTurn.text = CMData.instance.GetText(90026) + " : " +  CMData.instance.GetText(90061);
			Text_HeroSkillTurnBG.text = Text_HeroSkillTurn.text;
		}

	}
}
