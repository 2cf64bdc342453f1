/*
 * Drives the popup layer of the in-game puzzle screen. To show a popup, a method moves it to x =
 * 0, activates it and plays an appear clip. To hide one, it plays a disappear clip and then, 0.4
 * seconds later through Invoke, moves the popup back to x = -900 and deactivates it. The flag
 * m_bShowPop is shared by these methods and by Update; while it is true the main menu cannot
 * reopen and the idle help text is held back. Update also handles the Escape key and a timed help
 * line taken from CMData text, and SettingMap picks the map texture, background and fog color for
 * a map-type letter.
 */
using UnityEngine;
using System;

public class GameUIManager : MonoBehaviour
{
	/// <summary>
	/// Public, so it can be assigned directly; the instance getter only fills it when it is still
	/// null.
	/// </summary>
	public static GameUIManager s_instance = null;
	public static GameUIManager instance {
		get {
			// The scene is searched on first access. If nothing is found, a message is logged and
			// null is returned, and the next access searches again because the field stays null.
			if (s_instance == null) {
				s_instance = FindObjectOfType(typeof(GameUIManager)) as GameUIManager;

				if (s_instance == null) {
					Debug.Log("Fail to get GameUIManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// True while a popup that blocks play is up. ShowMainMenu, ShowContinueMenu, StageClear,
	/// ShowSkillInfo and ShowUseSkill set it. InitGameUI, HideMainMenu, ContinueGame and the
	/// delayed skill hide steps clear it.
	/// </summary>
	private bool m_bShowPop = false;
	public bool bShowPop {
		get {return m_bShowPop;}
	}
	/// <summary>
	/// Off-screen x for hidden popups; shown popups sit at x = 0, and both positions keep the
	/// popup's own y and z.
	/// </summary>
	private float m_fHidePopupPosX = -900;
	
	public GameMainMenuPop MainMenuPop;
	public GameQuickMenuPop QuickMenuPop;
	public GameContinueMenuPop ContinueMenuPop;
	public GameEndMenuPop EndMenuPop;
	public GameStageClearPop StageClearPop;
	public GameCrystalPop CrystalPop;
	public GameSkillInfoPop SkillInfoPop;
	public GameUseSkillPop UseSkillPop;
	public GameCrystalShopPop CrystalShopPop;

	public Camera MapCam;
	public Material[] MapMat;

	public UISprite BubbleIcon;

	// Help 문구 함수 부분
	public GameObject HelpTextArea;
	public UILabel HelpText;
	public UILabel HelpTextBG;
	/// <summary>
	/// Explicit help from ShowNowHelpText stays up for m_fHelpTextShowTimeLimit seconds, counted in
	/// m_fHelpTextShowTime by Update.
	/// </summary>
	private bool m_bShowHelpText = false;
	private float m_fHelpTextShowTime;
	private float m_fHelpTextShowTimeLimit = 4f;

	/// <summary>
	/// Rolling help: Update counts idle seconds up to the start limit and then shows a line for the
	/// hide limit. With no input, a line appears after 10 s, hides at 14 s, and the cycle starts
	/// again from zero.
	/// </summary>
	private float m_fRollingHelpShowStartTime;
	private float m_fRollingHelpShowStartTimeLimit = 10f;
	private float m_fRollingHelpHideTime;
	private float m_fRollingHelpHideTimeLimit = 4f;
	private bool m_bShowRollingHelp = false;
	
	void Start () 
	{
		SetBubbleIcon();

		// The help area starts hidden; only the help methods below turn it on.
		HelpTextArea.SetActiveRecursively(false);
	}

	void Update()
	{
		// Escape opens MenuQuickMenuPop, not this class's QuickMenuPop. It does so only outside
		// dungeon raid and while the puzzle is waiting for the player.
		if (Input.GetKeyDown(KeyCode.Escape) && !CMData.instance.mPuzzle_DungeonRaid)
		{
			if (mg_puzzle_cross.instance.GetPMVStatus() == mg_puzzle_cross.PMV_STATUS.PMV_READY)
			{
				MenuQuickMenuPop.instance.ShowPop(true);
			}
		}

		// For 도움말
		if(CMDefineData.OPT_Menu_tuto == "Y" && (CMDefineData.OPT_Game_tuto == "N" || UIManager.instance.m_nSelectMissionNum != 1 || UIManager.instance.m_nSelectQuestNum != 1))
		{
			// Help runs only when the menu tutorial option is "Y" and the play is not the
			// game-tutorial case (game tutorial "Y" on mission 1, quest 1). This timer hides an
			// explicit help line after 4 seconds.
			if(m_bShowHelpText)
			{
				m_fHelpTextShowTime += Time.deltaTime;
				if(m_fHelpTextShowTime >= m_fHelpTextShowTimeLimit)
				{
					m_bShowHelpText = false;
					HelpTextArea.SetActiveRecursively(false);
				}
			}

			bool bPlayerTurn = false;
			
			// In dungeon raid bPlayerTurn stays false, so the rolling timer never runs and the
			// else branch keeps the help area hidden.
			if (CMData.instance.mPuzzle_DungeonRaid)
			{
			}
			else
			{
				bPlayerTurn = mg_puzzle_cross.instance.GetPMVStatus() == mg_puzzle_cross.PMV_STATUS.PMV_READY;
			}
			
			// A left click in this frame, a puzzle not waiting for the player, or an open popup
			// all count as not idle.
			if(!Input.GetMouseButtonDown(0) && bPlayerTurn && !m_bShowPop)
			{
				if(!m_bShowRollingHelp)
				{
					m_fRollingHelpShowStartTime += Time.deltaTime;
					if(m_fRollingHelpShowStartTime >= m_fRollingHelpShowStartTimeLimit)
					{
						m_bShowRollingHelp = true;
						// Reset so the line stays visible for the full hide limit.
						m_fRollingHelpHideTime = 0;

						ShowRollingHelpText();
					}
				}
				else
				{
					m_fRollingHelpHideTime += Time.deltaTime;
					if(m_fRollingHelpHideTime >= m_fRollingHelpHideTimeLimit)
					{
						// Both timers restart, so the next line needs another full 10 idle
						// seconds.
						m_fRollingHelpShowStartTime = 0;
						m_bShowRollingHelp = false;
						HelpTextArea.SetActiveRecursively(false);
					}
				}
			}
			else
			{
				// The idle count is reset only while the help area is visible. If the area is
				// already hidden, a click or popup leaves m_fRollingHelpShowStartTime as it is,
				// and the count resumes from there. This branch also hides an explicit line from
				// ShowNowHelpText.
				if(HelpTextArea.active)
				{
					m_fRollingHelpShowStartTime = 0;
					m_bShowRollingHelp = false;
					HelpTextArea.SetActiveRecursively(false);
				} 
			}
		}
	}

	public void ShowNowHelpText (string sStep)
	{
		if(CMDefineData.OPT_Menu_tuto == "Y" && (CMDefineData.OPT_Game_tuto == "N" || UIManager.instance.m_nSelectMissionNum != 1 || UIManager.instance.m_nSelectQuestNum != 1))
		{
			// Random.Range with int bounds excludes the upper one, so one of the 30 ids from 92240
			// to 92269 is looked up in CMData. The sStep argument does not affect the choice.
			int nRand = UnityEngine.Random.Range(92240,92270);
	
			m_bShowHelpText = true;
			m_fHelpTextShowTime = 0;
			
			HelpTextArea.SetActiveRecursively(true);
	
			HelpText.text = CMData.instance.GetText(nRand);
			// The BG label gets the same text so the two stacked labels stay in step.
			HelpTextBG.text = HelpText.text;
		}
	}

	private void ShowRollingHelpText()
	{
		// Uses the same id range as ShowNowHelpText; timing and hiding are left to Update.
		int nRand = UnityEngine.Random.Range(92240,92270);
		
		HelpTextArea.SetActiveRecursively(true);
		
		HelpText.text = CMData.instance.GetText(nRand);
		HelpTextBG.text = HelpText.text;
	}

	// Function
	public void SetBubbleIcon()
	{
		// The bubble icon is hidden in PVP mode and otherwise shown only when the menu tutorial
		// option is "Y".
		if(GameManager.instance.m_bPVPMode)
		{
			BubbleIcon.gameObject.SetActiveRecursively(false);
		}
		else
		{
			if(CMDefineData.OPT_Menu_tuto == "Y")
			{
				BubbleIcon.gameObject.SetActiveRecursively(true);
			}
			else
			{
				BubbleIcon.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void InitGameUI()
	{
		// Clears the popup flag, then moves each popup off-screen before deactivating it.
		m_bShowPop = false;
		
		MainMenuPop.transform.position = new Vector3(m_fHidePopupPosX, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		QuickMenuPop.transform.position = new Vector3(m_fHidePopupPosX, QuickMenuPop.transform.position.y, QuickMenuPop.transform.position.z);
		ContinueMenuPop.transform.position = new Vector3(m_fHidePopupPosX, ContinueMenuPop.transform.position.y, ContinueMenuPop.transform.position.z);
		EndMenuPop.transform.position = new Vector3(m_fHidePopupPosX, EndMenuPop.transform.position.y, EndMenuPop.transform.position.z);
		StageClearPop.transform.position = new Vector3(m_fHidePopupPosX, StageClearPop.transform.position.y, StageClearPop.transform.position.z);
		CrystalPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalPop.transform.position.y, CrystalPop.transform.position.z);
		SkillInfoPop.transform.position = new Vector3(m_fHidePopupPosX, SkillInfoPop.transform.position.y, SkillInfoPop.transform.position.z);
		UseSkillPop.transform.position = new Vector3(m_fHidePopupPosX, UseSkillPop.transform.position.y, UseSkillPop.transform.position.z);
		CrystalShopPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalShopPop.transform.position.y, CrystalShopPop.transform.position.z);
	
		MainMenuPop.gameObject.SetActiveRecursively(false);
		QuickMenuPop.gameObject.SetActiveRecursively(false);
		ContinueMenuPop.gameObject.SetActiveRecursively(false);
		EndMenuPop.gameObject.SetActiveRecursively(false);
		StageClearPop.gameObject.SetActiveRecursively(false);
		CrystalPop.gameObject.SetActiveRecursively(false);
		SkillInfoPop.gameObject.SetActiveRecursively(false);
		UseSkillPop.gameObject.SetActiveRecursively(false);
	}

	public void CreateGameShopList()
	{
		// The crystal shop gets as many dummy entries as the shop list has items, e.g. 5 items
		// give 5 entries.
		int nCount = ShopManager.instance.GetShopList().Count;
		CrystalShopPop.CreateDummyList(nCount);
	}
	
	public void ShowMainMenu(GameObject obj)
	{
		// Ignored while another popup is open. Outside dungeon raid it is also ignored unless the
		// puzzle is waiting for the player.
		if(m_bShowPop)
			return;
		
		if (CMData.instance.mPuzzle_DungeonRaid)
		{
		}
		else if (mg_puzzle_cross.instance.GetPMVStatus() != mg_puzzle_cross.PMV_STATUS.PMV_READY)
		{
			return;
		}

		SoundManager.instance.PlaySound("ClickNormal", false);

		m_bShowPop = true;
		
		MainMenuPop.gameObject.SetActiveRecursively(true);
		MainMenuPop.transform.position = new Vector3(0, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		MainMenuPop.SettingOption();

		// The stage label is copied from the dungeon menu area, e.g. "3" becomes "Stage 3".
		MainMenuPop.StageInfo.text = "Stage " + mg_dungeon.instance.MenuAreaCon.StageText.text;
		MainMenuPop.StageInfoBG.text = MainMenuPop.StageInfo.text;
		MainMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	public void HideMainMenu()
	{
		SetBubbleIcon();
		
		// The popup is moved away and deactivated 0.4 s later, so the disappear clip plays first.
		// m_bShowPop is cleared at once, so the main menu can be reopened during that delay.
		Invoke("MainMenuHideStart", 0.4f);
		
		MainMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		m_bShowPop = false;
	}
	
	void MainMenuHideStart()
	{
		MainMenuPop.transform.position = new Vector3(m_fHidePopupPosX, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		MainMenuPop.gameObject.SetActiveRecursively(false);
	}

	public void BackMainMenu()
	{
		// Reverse of ShowQuickPop: the quick menu is removed after the delay while the main menu
		// returns right away. m_bShowPop stays true throughout.
		Invoke("QuickMenuHideStart", 0.4f);
		
		MainMenuPop.transform.position = new Vector3(0, MainMenuPop.transform.position.y, MainMenuPop.transform.position.z);
		MainMenuPop.gameObject.SetActiveRecursively(true);
		
		MainMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	void QuickMenuHideStart()
	{
		QuickMenuPop.transform.position = new Vector3(m_fHidePopupPosX, QuickMenuPop.transform.position.y, QuickMenuPop.transform.position.z);
		QuickMenuPop.gameObject.SetActiveRecursively(false);
	}
	
	public void ShowQuickPop()
	{
		// Swaps the main menu for the quick menu. The main menu goes after 0.4 s, while the quick
		// menu is shown at once and its own Show call handles its appearance.
		Invoke("MainMenuHideStart", 0.4f);
		
		MainMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		QuickMenuPop.transform.position = new Vector3(0, QuickMenuPop.transform.position.y, QuickMenuPop.transform.position.z);
		QuickMenuPop.gameObject.SetActiveRecursively(true);
		QuickMenuPop.Show();
	}

	public void ShowCrystalPop()
	{
		// Called from the continue menu, which fades out as the crystal popup takes its place.
		Invoke("HideContinueMenuStart", 0.4f);
		ContinueMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		CrystalPop.transform.position = new Vector3(0, CrystalPop.transform.position.y, CrystalPop.transform.position.z);
		CrystalPop.gameObject.SetActiveRecursively(true);
		CrystalPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}

	public void HideCrysalPop()
	{
		// Moving the popup away and deactivating it happen in HideCrystalMenuStart after 0.4 s.
		Invoke("HideCrystalMenuStart", 0.4f);
		CrystalPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}

	void HideCrystalMenuStart()
	{
		CrystalPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalPop.transform.position.y, CrystalPop.transform.position.z);
		CrystalPop.gameObject.SetActiveRecursively(false);
	}
	
	public void QuickGame(string sResultCD)
	{
		// The dungeon is reset before the popups, and then UIManager starts the quick game with
		// sResultCD.
		mg_dungeon.instance.DungeonAllReset();
		InitGameUI();
		
		UIManager.instance.QuickGame(sResultCD);
	}

	public void ShowContinueMenu()
	{
		m_bShowPop = true;
		
		// When coming back from the end menu, that menu is faded out and removed after the delay.
		if(EndMenuPop.gameObject.active)
		{
			Invoke("HideEndMenuStart", 0.4f);
			EndMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		}
		
		ContinueMenuPop.transform.position = new Vector3(0, ContinueMenuPop.transform.position.y, ContinueMenuPop.transform.position.z);
		ContinueMenuPop.gameObject.SetActiveRecursively(true);
		ContinueMenuPop.SetShow();
		ContinueMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	void HideEndMenuStart()
	{
		EndMenuPop.transform.position = new Vector3(m_fHidePopupPosX, EndMenuPop.transform.position.y, EndMenuPop.transform.position.z);
		EndMenuPop.gameObject.SetActiveRecursively(false);
	}
	void HideContinueMenuStart()
	{
		ContinueMenuPop.transform.position = new Vector3(m_fHidePopupPosX, ContinueMenuPop.transform.position.y, ContinueMenuPop.transform.position.z);
		ContinueMenuPop.gameObject.SetActiveRecursively(false);
	}
	
	public void ShowGameEndMenu()
	{
		// Swaps the continue menu for the end menu, which shows the same "Stage n" label as the
		// main menu.
		Invoke("HideContinueMenuStart", 0.4f);
		ContinueMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		EndMenuPop.transform.position = new Vector3(0, EndMenuPop.transform.position.y, EndMenuPop.transform.position.z);
		EndMenuPop.gameObject.SetActiveRecursively(true);

		EndMenuPop.StageInfo.text = "Stage " + mg_dungeon.instance.MenuAreaCon.StageText.text;
		EndMenuPop.StageInfoBG.text = EndMenuPop.StageInfo.text;
		EndMenuPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	public void ContinueGame()
	{
		// Unblocks help and the main menu at once. Outside dungeon raid the puzzle resumes, and
		// then the dungeon background and enemy attack state are reset.
		m_bShowPop = false;
		
		ContinueMenuPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		Invoke("HideContinueMenuStart", 0.4f);

		if (CMData.instance.mPuzzle_DungeonRaid)
		{
		}
		else
		{
			mg_puzzle_cross.instance.ContinuePuzzle();
		}

		mg_dungeon.instance.PlayerBG();
		mg_dungeon.instance.EnemyAttackReset();
	}

	public void StageClear()
	{
		m_bShowPop = true;
		
		StageClearPop.transform.position = new Vector3(0, StageClearPop.transform.position.y, StageClearPop.transform.position.z);
		StageClearPop.gameObject.SetActiveRecursively(true);
		StageClearPop.SetStageClearPop();
		StageClearPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	public void QuickGameResult()
	{
		// InitGameUI resets the popups 0.4 s later, while the dungeon reset and the result screen
		// happen at once.
		StageClearPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		Invoke("InitGameUI", 0.4f);
		
		mg_dungeon.instance.DungeonAllReset();
		UIManager.instance.ShowResult();
	}
	
	public void ShowSkillInfo(HeroClass hero)
	{
		m_bShowPop = true;
		
		SkillInfoPop.transform.position = new Vector3(0, SkillInfoPop.transform.position.y, SkillInfoPop.transform.position.z);
		SkillInfoPop.SetHeroInfo(hero);
		SkillInfoPop.gameObject.SetActiveRecursively(true);
		// Stopping first makes the appear clip start from its beginning, even if a disappear clip
		// is still running.
		SkillInfoPop.MainAni.gameObject.animation.Stop();
		SkillInfoPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	public void HideSkillInfo()
	{
		Invoke("HideSkillInfoStart", 0.4f);
		SkillInfoPop.MainAni.gameObject.animation.Stop();
		SkillInfoPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void HideSkillInfoStart()
	{
		// m_bShowPop is cleared only when this delayed step runs, so help and the main menu stay
		// blocked until the popup is gone.
		m_bShowPop = false;
		
		SkillInfoPop.transform.position = new Vector3(m_fHidePopupPosX, SkillInfoPop.transform.position.y, SkillInfoPop.transform.position.z);
		SkillInfoPop.gameObject.SetActiveRecursively(false);
	}

	public void ShowUseSkill(HeroClass hero)
	{
		m_bShowPop = true;
		
		UseSkillPop.transform.position = new Vector3(0, UseSkillPop.transform.position.y, UseSkillPop.transform.position.z);
		UseSkillPop.gameObject.SetActiveRecursively(true);
		
		UseSkillPop.SetSkillInfo(hero);
		
		UseSkillPop.MainAni.gameObject.animation.Stop();
		UseSkillPop.MainAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	public void HideUseSkill()
	{
		Invoke("HideUseSkillStart", 0.4f);
		UseSkillPop.MainAni.gameObject.animation.Stop();
		UseSkillPop.MainAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	void HideUseSkillStart()
	{
		m_bShowPop = false;
		
		UseSkillPop.transform.position = new Vector3(m_fHidePopupPosX, UseSkillPop.transform.position.y, UseSkillPop.transform.position.z);
		UseSkillPop.gameObject.SetActiveRecursively(false);
	}

	void SetFogColor(string sMapType)
	{
		Debug.Log("1");
		// Without a map camera, neither the fog nor the background color changes. Map letters not
		// listed match no case and change nothing.
		if(MapCam != null)
		{
		Debug.Log("2");
			switch(sMapType)
			{
			case "F":
				
		Debug.Log("3");
				// Fog and camera background share one color per map letter; F and M use the same
				// values, as do W and T.
				RenderSettings.fogColor = new Color(0.76862745098f,0.34509803922f,0.14901960784f,0.01960784314f);
				MapCam.backgroundColor = new Color(0.76862745098f,0.34509803922f,0.14901960784f,0.01960784314f);
				break;
			case "W":
				
		Debug.Log("4");
				RenderSettings.fogColor = new Color(0.5254902f,0.64705882f,0.83529412f,0.01960784314f);
				MapCam.backgroundColor = new Color(0.5254902f,0.64705882f,0.83529412f,0.01960784314f);
				break;
			case "T":
				
		Debug.Log("5");
				RenderSettings.fogColor = new Color(0.5254902f,0.64705882f,0.83529412f,0.01960784314f);
				MapCam.backgroundColor = new Color(0.5254902f,0.64705882f,0.83529412f,0.01960784314f);
				break;
			case "L":
				
		Debug.Log("6");
				RenderSettings.fogColor = new Color(0.88627450980f,0.74901960784f,0.36470588235f,0.01960784314f);
				MapCam.backgroundColor = new Color(0.88627450980f,0.74901960784f,0.36470588235f,0.01960784314f);
				break;
			case "D":
				
		Debug.Log("7");
				RenderSettings.fogColor = new Color(0.48235294118f,0.39215686275f,0.64705882353f,0.01960784314f);
				MapCam.backgroundColor = new Color(0.48235294118f,0.39215686275f,0.64705882353f,0.01960784314f);
				break;
			case "M":
				
		Debug.Log("8");
				RenderSettings.fogColor = new Color(0.76862745098f,0.34509803922f,0.14901960784f,0.01960784314f);
				MapCam.backgroundColor = new Color(0.76862745098f,0.34509803922f,0.14901960784f,0.01960784314f);
				break;
			}
		}
	}
	
	public void SettingMap(string sMapType)
	{
		// The background is set for any letter, but texture and fog only for F, W, T, L, D and M.
		mg_dungeon.instance.SettingBackground(sMapType);
		
		switch(sMapType)
		{
		case "F":
			// Resources.Load with "as Texture" gives null if the asset is missing or is not a
			// texture, and that null is assigned to the material. F and M load the same texture.
			MapMat[0].mainTexture = Resources.Load("map/map_R") as Texture;
			break;
		case "W":
			MapMat[0].mainTexture = Resources.Load("map/map_B") as Texture;
			break;
		case "T":
			MapMat[0].mainTexture = Resources.Load("map/map_G") as Texture;
			break;
		case "L":
			MapMat[0].mainTexture = Resources.Load("map/map_Y") as Texture;
			break;
		case "D":
			MapMat[0].mainTexture = Resources.Load("map/map_V") as Texture;
			break;
		case "M":
			MapMat[0].mainTexture = Resources.Load("map/map_R") as Texture;
			break;
		}
		
		SetFogColor(sMapType);
	}

	public void ShowCrystalBuyPop()
	{
		// The crystal popup fades out and the shop popup appears at once, with no appear clip.
		HideCrysalPop();

		CrystalShopPop.transform.position = new Vector3(0, CrystalShopPop.transform.position.y, CrystalShopPop.transform.position.z);
		CrystalShopPop.gameObject.SetActiveRecursively(true);
		CrystalShopPop.SetCrystalBuy();
	}

	public void HideCrystalBuyPop()
	{
		CrystalShopPop.transform.position = new Vector3(m_fHidePopupPosX, CrystalShopPop.transform.position.y, CrystalShopPop.transform.position.z);
		CrystalShopPop.gameObject.SetActiveRecursively(false);
		
		// Closing the shop goes straight back to the continue menu, which sets m_bShowPop again.
		ShowContinueMenu();
	}
}
