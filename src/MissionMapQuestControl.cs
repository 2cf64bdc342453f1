/*
 * Runs the mission map's quest-list popup and the hand-off between this page and the mercenary
 * panel. Pages are shown or hidden by moving their root along x, with 0 on screen and WaitUIPosX
 * off to the side, together with SetActiveRecursively. A dungeon button opens BlankBG and
 * QuestListOBJ at a fixed spot, lines up five quest buttons around the third one and plays the
 * panel animation; clicking the blank background closes both. Picking a quest parks this page and
 * opens the mercenary list. StartSceneOutAni hands control back to the stored previous page
 * through SendMessage.
 */
using UnityEngine;

public class MissionMapQuestControl : MonoBehaviour
{
	public GameObject QuestListPanel;
	public GameObject BlankBG;
	public GameObject QuestListOBJ;

	public QuestListBTNControl QuestListBTN1;
	public QuestListBTNControl QuestListBTN2;
	public QuestListBTNControl QuestListBTN3;
	public QuestListBTNControl QuestListBTN4;
	public QuestListBTNControl QuestListBTN5;
	
	Vector3 MissionPos1 = new Vector3(97.0f, -8.0f, 0.0f);
	Vector3 MissionPos2 = new Vector3(156.0f, 128.0f, 0.0f);
	Vector3 MissionPos3 = new Vector3(-145.0f, 76.0f, 0.0f);
	Vector3 MissionPos4 = new Vector3(104.0f, -235.0f, 0.0f);
	Vector3 MissionPos5 = new Vector3(97.0f, -8.0f, 0.0f);

	public float WaitUIPosX = 900.0f;

	GameObject mPrePageObjPointer = null;

	public MercenaryPanelControl MercenaryControl;

	void Start()
	{
	
	}

	void Update()
	{
		if(QuestListPanel.active)
		{
			if(Input.GetKeyDown (KeyCode.Escape))
			{
			}
		}
	}

	public void ShowMissionQuest()
	{
		// Brings this page on screen at x 0 and parks the mercenary panel at WaitUIPosX, so only
		// one of the two is in view.
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		MercenaryControl.transform.position = new Vector3(WaitUIPosX, MercenaryControl.transform.position.y, MercenaryControl.transform.position.z);
		
		// Recursive activation also turns on QuestListOBJ and BlankBG, which is why SetPanelPos
		// has to run afterwards to hide them until a dungeon is clicked.
		gameObject.SetActiveRecursively(true);
		
		SetPanelPos();

		PageManager.instance.SetNowPageObjectPointer(gameObject);
	}

	public void SetPanelPos()
	{
		QuestListOBJ.SetActiveRecursively(false);
		BlankBG.SetActiveRecursively(false);
	}

	public void ResetPanelPos()
	{
		QuestListOBJ.SetActiveRecursively(false);
		BlankBG.SetActiveRecursively(false);
	}

	public void ClickBlankBG()
	{
		BlankBG.SetActiveRecursively(false);
		QuestListOBJ.SetActiveRecursively(false);
	}

	/// <summary>
	/// Indexes 0 to 3 pick one of four text entries; any other index falls through to the default
	/// entry.
	/// </summary>
	void SetQuestName(int nIndex)
	{
		string strPart1 = "";
		switch(nIndex)
		{
		case 0:
			strPart1 = CMData.instance.GetText(1005);
			break;
		case 1:
			strPart1 = CMData.instance.GetText(1006);
			break;
		case 2:
			strPart1 = CMData.instance.GetText(1009);
			break;
		case 3:
			strPart1 = CMData.instance.GetText(1008);
			break;
		default:
			strPart1 = CMData.instance.GetText(1007);
			break;
		}
		
		string strPart2 = CMData.instance.GetText(20000);
	}

	public void ClickDungeonMenu(GameObject obj)
	{
		// These two buttons return before the click sound, so they open nothing.
		if(obj.gameObject.name == "MissionBTN1" || obj.gameObject.name == "MissionBTN5")
		{
			return;
		}
		SoundManager.instance.PlaySound("ClickNormal", false);

		// BlankBG opens with the list so that a click outside it reaches ClickBlankBG and closes
		// both.
		BlankBG.SetActiveRecursively(true);
		
		QuestListOBJ.SetActiveRecursively(true);
		switch(obj.gameObject.name)
		{
		case "MissionBTN2":
			Debug.Log("MissionBTN2");
			SetQuestName(1);
			QuestListOBJ.transform.position = MissionPos2;
			TestMovePos(2);
			QuestListPanel.animation.Play();
			break;
		case "MissionBTN3":
			Debug.Log("MissionBTN3");
			SetQuestName(2);
			QuestListOBJ.transform.position = MissionPos3;
			TestMovePos(3);
			QuestListPanel.animation.Play();
			break;
		case "MissionBTN4":
			Debug.Log("MissionBTN4");
			SetQuestName(3);
			QuestListOBJ.transform.position = MissionPos4;
			TestMovePos(2);
			QuestListPanel.animation.Play();
			break;
		}
	}

	public void TestMovePos(int nIndex)
	{

		// An nIndex of 2 spreads the buttons by -50 and any other value by 50, all measured from
		// QuestListBTN3's x, which stays put. With QuestListBTN3 at x 10 and nIndex 2, buttons 2
		// and 4 go to -40 and buttons 1 and 5 go to -90.
		float fLeftPos = 0.0f;

		if(nIndex == 2)
		{
			fLeftPos = -50.0f;
		}
		else
		{
			fLeftPos = 50.0f;
		}

		QuestListBTN1.transform.position = new Vector3(QuestListBTN3.transform.position.x + fLeftPos * 2.0f, QuestListBTN1.transform.position.y, QuestListBTN1.transform.position.z);
		QuestListBTN2.transform.position = new Vector3(QuestListBTN3.transform.position.x + fLeftPos * 1.0f, QuestListBTN2.transform.position.y, QuestListBTN2.transform.position.z);
		QuestListBTN3.transform.position = new Vector3(QuestListBTN3.transform.position.x, QuestListBTN3.transform.position.y, QuestListBTN3.transform.position.z);
		QuestListBTN4.transform.position = new Vector3(QuestListBTN3.transform.position.x + fLeftPos * 1.0f, QuestListBTN4.transform.position.y, QuestListBTN4.transform.position.z);
		QuestListBTN5.transform.position = new Vector3(QuestListBTN3.transform.position.x + fLeftPos * 2.0f, QuestListBTN5.transform.position.y, QuestListBTN5.transform.position.z);
	}



	public void ClickQuest(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		// Parks this page off screen before the mercenary list takes over, and the object is
		// switched off only after that call.
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
 
		MercenaryControl.ShowMercenaryListUI();
		gameObject.SetActiveRecursively(false);
	}

	
	public void SetPrePageObjPointer(GameObject prepage)
	{
		mPrePageObjPointer = prepage;
	}
	
	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageObjectPointer(gameObject);
	}
	
	public void StartSceneOutAni()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		ResetPanelPos();
		
		Debug.Log("StartSceneOutAni");
		
		// With no stored previous page, this page only hides itself.
		if(mPrePageObjPointer != null)
		{
			Debug.Log("Common menu -> prepage name : " + mPrePageObjPointer.name);
			
			// The previous page first gets this object as its own previous page, so it can come
			// back here, and only then plays its entry step.
			mPrePageObjPointer.SendMessage("SetPrePageObjPointer", gameObject);
			mPrePageObjPointer.SendMessage("StartSceneInAni");
		}
		gameObject.SetActiveRecursively(false);
	}

}
