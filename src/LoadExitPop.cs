/*
 * Exit confirmation popup: Yes calls Application.Quit, while No plays the disappear clip and hides
 * the popup 0.4 s later. It moves by localPosition, so WaitUIPosX (3000) is measured in the
 * parent's space. The instance property finds the scene object on first use and caches it.
 */
using UnityEngine;

public class LoadExitPop : MonoBehaviour
{
	public bool		m_bShow = false;

	public GameObject	 MainAni;
	
	public UILabel 		Contents;
	public UILabel 		ContentsBG;

	bool		m_bShop;

	//화면 밖 UI 좌표
	public float		WaitUIPosX = 3000;

	public static LoadExitPop s_instance = null;
	
	/// <summary>
	/// The first access searches the scene; if none is found it logs a message and returns null,
	/// and the search runs again on the next access.
	/// </summary>
	public static LoadExitPop instance
	{ 
		get
		{ 
			if (null == s_instance) 
			{			
				s_instance = FindObjectOfType(typeof(LoadExitPop)) as LoadExitPop;
				
				if (null == s_instance) 
				{
					Debug.Log("Fail to get LoadExitPop Manager Instance");
				}
			}		
			return s_instance;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void ClickNoBTN()
	{
		// No click sound is played here; HidePop is found by its string name after the clip has
		// had 0.4 s to run.
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
	}

	public void ClickYesBTN()
	{
		// Application.Quit ends a built player but is ignored in the editor; m_bShow and the
		// position are left as they are.
		Application.Quit();
	}

	public void ShowPop()
	{
		m_bShow = true;
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);		
		MainAni.animation.Play("Appear_scaleMax1.1");
	}

	public void HidePop()
	{
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
	}
}
