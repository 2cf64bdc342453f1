/*
 * Quit confirmation popup. ShowPop plays one of two voice clips at random and picks the message by
 * context: outside a game, in PVP mode, under the BAIDU store state, or otherwise. Yes requests
 * logout and quits the application, and No closes after the 0.4 second animation.
 */
using UnityEngine;

public class MenuQuickMenuPop : MonoBehaviour 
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

	public static MenuQuickMenuPop s_instance = null;
	public static MenuQuickMenuPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType(typeof(MenuQuickMenuPop)) as MenuQuickMenuPop;
				if ( null == s_instance )
				{
					Debug.Log("Fail to get MenuQuickMenuPop Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	public void ClickNoBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		// The logout call passes no receiver and no callback, and Application.Quit follows at once
		// without waiting for a reply.
		ServerManager.instance.SCall_LogOut(null, string.Empty);
		
		Application.Quit();
	}
	
	public void ShowPop(bool isGame)
	{
		// Integer Random.Range excludes the upper bound, so the result is 0 or 1, each about half
		// the time.
		int nTempRandom = Random.Range(0, 2);
		if(nTempRandom == 0)
		{
			VoiceManager.instance.PlaySound("voice026");
		}
		else
		{
			VoiceManager.instance.PlaySound("voice027");
		}
		
		m_bShow = true;
		transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		// The isGame check comes first, so PVP mode and the store state matter only inside a game.
		if(isGame == false)
		{
			Contents.text = CMData.instance.GetText(92214);
			ContentsBG.text = CMData.instance.GetText(92214);
		}
		else if(GameManager.instance.m_bPVPMode == true)
		{
			Contents.text = CMData.instance.GetText(100418);
			ContentsBG.text = Contents.text;
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{
			Contents.text = CMData.instance.GetText(100441);
			ContentsBG.text = CMData.instance.GetText(100441);
		}
		else
		{
			Contents.text = CMData.instance.GetText(92232);
			ContentsBG.text = CMData.instance.GetText(92232);
		}
	}
	
	public float WaitUIPosX = 3000;
	
	public void HidePop()
	{
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
	}
}
