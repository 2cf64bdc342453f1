/*
 * Confirms the use of a hero's skill. SetSkillInfo stores the hero, fills in the skill name and
 * description, and resets the click lock. Yes runs mg_dungeon.UseSkillEffect for the stored hero
 * and then hides the popup. Because both buttons set m_bClickLock, only one click acts per
 * showing.
 */
using UnityEngine;

public class GameUseSkillPop : MonoBehaviour {

	public UILabel Text_SkillName;
	public UILabel Text_SkillContents;

	public UILabel Text_SkillNameBG;
	public UILabel Text_SkillContentsBG;

	private HeroClass		SelectHero;
	public	GameObject	 	MainAni;

	/// <summary>
	/// Set by whichever button acts first and cleared only in Start and SetSkillInfo.
	/// </summary>
	public bool		m_bClickLock = false;

	public UIImageButton NoBTN;

	
	// Use this for initialization
	void Start () {
		m_bClickLock = false;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetSkillInfo( HeroClass hero )
	{
		m_bClickLock = false;
		SelectHero = hero;

		SkillClass skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

		Text_SkillName.text = CMData.instance.GetText(skill.m_nSkillNameSQ);
		Text_SkillNameBG.text = Text_SkillName.text;

		Text_SkillContents.text = SkillManager.instance.GetSkillContents(hero, skill);
		Text_SkillContentsBG.text = Text_SkillContents.text;

		// In non-PVP mode with OPT_Game_tuto "Y" on mission 1, quest 1, the cross puzzle's
		// tutorial arrow is deactivated, unless mPuzzle_DungeonRaid is true. ClickNoBTN tests the
		// same four conditions.
		if(GameManager.instance.m_bPVPMode == false && CMDefineData.OPT_Game_tuto == "Y" 
		    && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
		{
			if(CMData.instance.mPuzzle_DungeonRaid == true)
			{
				
			}
			else
			{			
				mg_puzzle_cross.instance.TutorialArrow.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{

		}
	}


	public void ClickYesBTN(GameObject obj)
	{
		// Any click after the first is ignored until SetSkillInfo runs again, so UseSkillEffect
		// fires at most once per showing.
		if(m_bClickLock == true)
		{
			return;
		}
		m_bClickLock = true;

		SoundManager.instance.PlaySound("ClickNormal");

		mg_dungeon.instance.UseSkillEffect(SelectHero);		
		GameUIManager.instance.HideUseSkill();
	}

	public void ClickNoBTN(GameObject obj)
	{
		// Under the tutorial condition No does nothing at all, which leaves Yes as the only way
		// out. This check comes before the lock, so it never sets it.
		if(GameManager.instance.m_bPVPMode == false && CMDefineData.OPT_Game_tuto == "Y" 
		    && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
		{
			return;
		}

		if(m_bClickLock == true)
		{
			return;
		}
		m_bClickLock = true;
		
		SoundManager.instance.PlaySound("ClickNormal");
		
		GameUIManager.instance.HideUseSkill();
	}
}
