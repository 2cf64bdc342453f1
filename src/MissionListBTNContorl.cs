/*
 * Fills one mission list button from a mission record and, for seconds-based timers, counts the
 * remaining event time down each frame. SetMission picks the button sprites by mission type, looks
 * up the event, special and player-progress records from MissionQuestManager, and hands them to
 * SetRuleText and RemainEvtTime or RemainSPTime. Each label is mirrored into its BG twin. A remain
 * code of "S" sets m_bStartMin and end, and Update then rewrites the time label every frame until
 * end passes, when it clears and hides the reward and time panels.
 */
using UnityEngine;
using System;

public class MissionListBTNContorl : MonoBehaviour
{
	public UILabel MissionName;
	public UILabel MissionNameBG;
	public UILabel MissionBosang;
	public UILabel MissionBosangBG;
	public UILabel EventTime;//이벤트미션
	public UILabel EventTimeTextBG;
	public UISprite MissionSpr;
	public GameObject NewIcon;
	public GameObject ClearIcon;
	public UISlicedSprite BosangBG;
	public UISlicedSprite EventTimeBG;
	
	/// <summary>
	/// True only while a seconds countdown is live; SetMission clears it first so a reused button
	/// never keeps an earlier mission's timer.
	/// </summary>
	bool m_bStartMin = false;
	float TimeCount;
	float TimeCountLimit = 1.0f;

	public UISlicedSprite MissionBG;

	#region 분단위 이벤트 남은 시간
	/// <summary>
	/// Moment the seconds countdown reaches zero, computed as DateTime.Now plus the remaining time
	/// when the mission is set.
	/// </summary>
	System.DateTime end;
	#endregion

	void Start()
	{
	}

	void Update()
	{
		if (m_bStartMin == true )
		{
			System.TimeSpan EvtTime = end.Subtract(DateTime.Now);
			// A span of about zero; EvtTime above it means end is still in the future.
			System.TimeSpan NullTime = DateTime.Now.Subtract(DateTime.Now);

			if(EvtTime.CompareTo(NullTime) > 0)
			{				
				// Minutes and Seconds are components without padding, so 125 seconds left shows "2
				// : 5" and any whole hours are not shown.
				EventTime.text = CMData.instance.GetText(90093) + " " + EvtTime.Minutes.ToString() + " : " + EvtTime.Seconds.ToString();
				EventTimeTextBG.text = EventTime.text;
			}
			else
			{
				// On expiry both panels are emptied and hidden, and the flag is dropped so this
				// branch runs only once.
				MissionBosang.text = string.Empty;
				MissionBosangBG.text = string.Empty;
				
				BosangBG.gameObject.SetActiveRecursively(false);

				EventTime.text = string.Empty;
				EventTimeTextBG.text = string.Empty;

				EventTimeBG.gameObject.SetActiveRecursively(false);
				
				m_bStartMin = false;
			}
		}
	}

	/// <summary>
	/// Chooses the reward text by rule code; RWD_03 to RWD_05 put a rate divided by 100 into the
	/// format, so a rate of 150 appears as "1.5". An unmatched rule leaves MissionBosang unchanged,
	/// and the BG copy still runs.
	/// </summary>
	void SetRuleText(EventMissionClass EvtMission, MissionClass mission)
	{
		//보상
		if (EvtMission.m_sRule == "RWD_01")
		{
			this.MissionBosang.text = CMData.instance.GetText(EvtMission.m_nEvt_nm_sq);
		}
		else if (EvtMission.m_sRule == "RWD_02")
		{
			this.MissionBosang.text = CMData.instance.GetText(EvtMission.m_nEvt_nm_sq);
		}
		
		else if(EvtMission.m_sRule == "RWD_03")
		{
			this.MissionBosang.text = string.Format(CMData.instance.GetText(EvtMission.m_nEvt_nm_sq), (EvtMission.m_nEvt_gold_rate / 100f).ToString());
		}
		else if (EvtMission.m_sRule == "RWD_04")
		{
			this.MissionBosang.text = string.Format(CMData.instance.GetText(EvtMission.m_nEvt_nm_sq), (EvtMission.m_nEvt_exp_rate / 100f).ToString());
		}
		else if (EvtMission.m_sRule == "RWD_05")
		{
			this.MissionBosang.text = string.Format(CMData.instance.GetText(EvtMission.m_nEvt_nm_sq), (EvtMission.m_nEvt_drop_rate / 100f).ToString());
		}
		//지정
		else if(EvtMission.m_sRule == "DSC_M")
		{
			this.MissionBosang.text = CMData.instance.GetText(EvtMission.m_nEvt_nm_sq);	
		}
		
		this.MissionBosangBG.text = MissionBosang.text;
	}

	/// <summary>
	/// 큰이벤트일 경우
	/// </summary>
	void RemainEvtTime(EventMissionClass EvtMission)
	{
		////////////////남은시간////////////////
		if (EvtMission.m_sRemain_cd == "S")
		{
			m_bStartMin = true;
			// Splits a seconds count into minutes and seconds, e.g. 125 gives 2 and 5; TimeSpan
			// carries minutes above 59 into hours, so end stays correct.
			int nMinute = EvtMission.m_nRemain_time / 60;
			int nSecond = EvtMission.m_nRemain_time % 60;
			System.TimeSpan time = new System.TimeSpan(0, nMinute, nSecond);
			end = DateTime.Now.Add(time);
			// Until the first Update the label shows the raw seconds count rather than the "m : s"
			// form.
			this.EventTime.text = CMData.instance.GetText(90093) + " " + EvtMission.m_nRemain_time.ToString();
		}
		else if (EvtMission.m_sRemain_cd == "M")
		{
			// Minute, hour and day codes use their own format texts with the count and get no live
			// countdown.
			this.EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90096),EvtMission.m_nRemain_time);
		}
		else if (EvtMission.m_sRemain_cd == "H")
		{
			this.EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90095),EvtMission.m_nRemain_time);
		}
		else if (EvtMission.m_sRemain_cd == "D")
		{
			this.EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90094),EvtMission.m_nRemain_time);
		}
		
		this.EventTimeTextBG.text = this.EventTime.text;
	}
	/// <summary>
	/// Same time handling as RemainEvtTime, fed from the special mission record instead of the
	/// event record.
	/// </summary>
	void RemainSPTime(SpecialMissionClass SPMission)
	{
		////////////////남은시간////////////////
		if (SPMission.m_sRemain_cd == "S")
		{
			m_bStartMin = true;
			int nMinute = SPMission.m_nRemain_time / 60;
			int nSecond = SPMission.m_nRemain_time % 60;
			System.TimeSpan time = new System.TimeSpan(0, nMinute, nSecond);
			end = DateTime.Now.Add(time);
			this.EventTime.text = CMData.instance.GetText(90093) + " " + SPMission.m_nRemain_time.ToString();
		}
		else if (SPMission.m_sRemain_cd == "M")
		{
			this.EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90096),SPMission.m_nRemain_time);
		}
		else if (SPMission.m_sRemain_cd == "H")
		{
			this.EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90095),SPMission.m_nRemain_time);
		}
		else if (SPMission.m_sRemain_cd == "D")
		{
			this.EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90094),SPMission.m_nRemain_time);			
		}

		this.EventTimeTextBG.text = this.EventTime.text;
	}
	public void SetMission(MissionClass mission)
	{
		// Resets the countdown before anything else so a button reused for a new mission starts
		// without a running timer.
		m_bStartMin = false;
		switch(mission.m_sType)
		{
		case "S":
				// The button component is fetched by name and its sprites are switched so the
				// pressed state matches the chosen background.
				UIImageButton ImgBtn_S = GetComponent("UIImageButton") as UIImageButton;
				MissionBG.spriteName = "list02";
				ImgBtn_S.normalSprite = "list02";
				ImgBtn_S.hoverSprite = "list02";
				ImgBtn_S.pressedSprite = "list02_over";
				BosangBG.spriteName = "info_box";
				EventTimeBG.spriteName = "info_box";
			break;
			
		default :
				UIImageButton ImgBtn = GetComponent("UIImageButton") as UIImageButton;
				MissionBG.spriteName = "list";
				ImgBtn.normalSprite = "list";
				ImgBtn.hoverSprite = "list";
				ImgBtn.pressedSprite = "list_over";
				BosangBG.spriteName = "info_box";
				EventTimeBG.spriteName = "info_box";
			break;
		}

		// A null result means the mission has no event, so the reward panel is hidden below.
		EventMissionClass EvtMission = MissionQuestManager.instance.GetEventMission(mission.m_nMIS_SQ);

		if (EvtMission != null)
		{
			SetRuleText(EvtMission, mission);
			
			// 보상 판넬 활성화
			BosangBG.gameObject.SetActiveRecursively(true);
			
			if(mission.m_sType == "S")
			{
				SpecialMissionClass SPMission = MissionQuestManager.instance.GetSPMission(mission.m_nMIS_SQ);

				// Special missions take their time from the special record, not from the event
				// record.
				RemainSPTime(SPMission);
			}
			else
			{
				RemainEvtTime(EvtMission);
			}

			//////////////남은시간 판넬 활성화///////////
			EventTimeBG.gameObject.SetActiveRecursively(true);
		}
		else
		{
			MissionBosang.text = string.Empty;
			MissionBosangBG.text = string.Empty;
			
			BosangBG.gameObject.SetActiveRecursively(false);
			
			if(mission.m_sType == "S")
			{
				SpecialMissionClass SPMission = MissionQuestManager.instance.GetSPMission(mission.m_nMIS_SQ);
				
				// For type S the time panel is neither shown nor hidden here, so it keeps its
				// previous active state.
				RemainSPTime(SPMission);
			}
			else
			{
				EventTime.text = string.Empty;
				EventTimeTextBG.text = string.Empty;
				
				EventTimeBG.gameObject.SetActiveRecursively(false);
			}
		}

		//미션 보여주기
		MissionName.text = CMData.instance.GetText(mission.m_nNameSQ);
		MissionNameBG.text = MissionName.text;
		MissionSpr.spriteName = mission.m_sMissionTagID;

		// No progress record marks the mission as new; state "CLR" marks it cleared; type S shows
		// neither icon.
		MyMissionClass CheckQuest = MissionQuestManager.instance.GetMyMission(mission.m_nMIS_SQ);
		
		if(mission.m_sType == "S" )
		{
			ClearIcon.SetActiveRecursively(false);
			NewIcon.SetActiveRecursively(false);
		}
		else
		{
			ClearIcon.SetActiveRecursively(false);
			NewIcon.SetActiveRecursively(false);
			
			if (CheckQuest == null)
			{
				NewIcon.SetActiveRecursively(true);
			}
			else
			{
				if (CheckQuest.m_sState == "CLR")
				{
					ClearIcon.SetActiveRecursively(true);
				}
			}
		}
	}
}
