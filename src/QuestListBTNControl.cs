/*
 * Fills one reusable quest-list button from a QuestClass record. It shows the mana cost, localized
 * name and stage count, copying each text into a matching BG label. It then picks the button and
 * background sprites by the mission's type, and turns on the New or Clear icon from the player's
 * quest record.
 */
using UnityEngine;

public class QuestListBTNControl : MonoBehaviour
{

	public UILabel QuestName;
	public UILabel ManaValue;
	public UILabel StageValue;
	
	public UILabel QuestNameBG;
	public UILabel ManaValueBG;
	public UILabel StageValueBG;
	
	public UISprite ClearIcon;
	public UISprite NewIcon;
	
	public UISlicedSprite MissionBG;
	public UISlicedSprite ManaValueBGSpr;
	public UISlicedSprite StageValueBGSpr;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetQuest( QuestClass quest )
	{
		EventMissionClass eventquest = MissionQuestManager.instance.GetEventMission(quest.m_nMIS_SQ);
		if( eventquest != null )
		{
			// A positive entry mana on the event mission overrides the quest's own cost; with
			// entry mana 0 the label falls back to m_nUseMana.
			if( eventquest.m_nEnterMana > 0 )
			{
				ManaValue.text = "Mana : "+eventquest.m_nEnterMana.ToString();
			}
			else
			{
				ManaValue.text = "Mana : "+quest.m_nUseMana.ToString();
			}
		}
		else
		{
			ManaValue.text = "Mana : "+quest.m_nUseMana.ToString();
		}
		
		// Copied after the branch so the BG label always matches whichever value was chosen.
		ManaValueBG.text = ManaValue.text;
		
		QuestName.text = CMData.instance.GetText( quest.m_nNameSQ );
		QuestNameBG.text = QuestName.text;
		
		StageValue.text = "Stage : "+quest.m_nStageCount.ToString();
		StageValueBG.text = StageValue.text;
		
		// A null result means the player has no record for this quest yet, which later selects the
		// New icon.
		MyQuestClass myquest = MissionQuestManager.instance.GetMyQuest( quest.m_nQST_SQ );
		MissionClass mission = MissionQuestManager.instance.GetMission( quest.m_nMIS_SQ );
		// Type "S" gets the list02 sprites and every other type gets list; both branches set the
		// same info_box backgrounds.
		if( mission.m_sType == "S" ) //이벤트 미션
		{
			UIImageButton MyButtonImg = this.GetComponent("UIImageButton") as UIImageButton;
			MissionBG.spriteName = "list02";
			MyButtonImg.normalSprite = "list02";
			MyButtonImg.hoverSprite = "list02";
			MyButtonImg.pressedSprite = "list02_over";
			
			ManaValueBGSpr.spriteName = "info_box";
			StageValueBGSpr.spriteName = "info_box";
		}
		else
		{
			UIImageButton MyButtonImg = this.GetComponent("UIImageButton") as UIImageButton;
			MissionBG.spriteName = "list";
			MyButtonImg.normalSprite = "list";
			MyButtonImg.hoverSprite = "list";
			MyButtonImg.pressedSprite = "list_over";
			
			ManaValueBGSpr.spriteName = "info_box";
			StageValueBGSpr.spriteName = "info_box";
		}
		
		if( mission.m_sType == "S" )
		{
			// For type "S" both icons stay hidden whatever the player's progress.
			ClearIcon.gameObject.SetActiveRecursively(false);
			NewIcon.gameObject.SetActiveRecursively(false);
		}
		else
		{
			// Both icons are hidden first because the same button is refilled for other quests, so
			// an icon left from the previous fill would otherwise remain.
			ClearIcon.gameObject.SetActiveRecursively(false);
			NewIcon.gameObject.SetActiveRecursively(false);
			
			if( myquest == null )
			{
				NewIcon.gameObject.SetActiveRecursively(true);
			}
			else
			{
				// Only state "CLR" shows the Clear icon; a record in any other state shows no
				// icon.
				if( myquest.m_sState == "CLR" )
				{
					ClearIcon.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
}
