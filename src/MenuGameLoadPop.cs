/*
 * Asks whether to load a saved game. ShowPop stores the object that opened it. No clears
 * SaveLoadManager's load flag and, after 0.4 seconds, sends that object LoadMenuPage. Yes shows
 * the standby screen and, after 0.4 seconds, passes the object to SaveLoadManager.LoadGame.
 */
using UnityEngine;

public class MenuGameLoadPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public bool m_bShow = false;

	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;

	private bool m_bShop = false;

	public static MenuGameLoadPop s_instance = null;
	public static MenuGameLoadPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType(typeof(MenuGameLoadPop)) as MenuGameLoadPop;
				if ( null == s_instance )
				{
					Debug.Log("Fail to get MenuGameLoadPop Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	public void ClickNoBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		SaveLoadManager.instance.m_bLoadGame = false;
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("LoadGame", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
			
		Page_StandBy.instance.Show();
	}

	
	/// <summary>
	/// Set by ShowPop and used by both HidePop and LoadGame, so ShowPop must run first.
	/// </summary>
	GameObject mSendObj;
	
	public void ShowPop(GameObject SendOBJ)
	{
		m_bShow = true;
		mSendObj = SendOBJ;
		transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	public float WaitUIPosX = 3000;
	
	public void HidePop()
	{
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
		
		// Unity's SendMessage calls LoadMenuPage on every component of the caller object that
		// defines it.
		mSendObj.SendMessage("LoadMenuPage");
	}
	
	public void LoadGame()
	{
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
		
		SaveLoadManager.instance.LoadGame(mSendObj);
	}
	
}
