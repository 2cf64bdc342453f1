/*
 * Popup that offers an app update: SetContents shows it, and each button plays the disappear
 * animation, then after 0.4 s either opens the store page and quits or just quits.
 */
using UnityEngine;

public class NewAppVersionPopControl : MonoBehaviour
{
	//새 버젼 알림 System Contents
	public UILabel Contents;
	public GameObject MainAni;
	public float WaitUIPosX=900.0f;

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void SetContents()
	{
		this.gameObject.SetActiveRecursively(true);
		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	public void ClickYesBTN(GameObject obj)
	{
		// Invoke calls by method name after 0.4 s, which leaves the disappear animation time to
		// play; renaming NewAppStart would break the call silently.
		Invoke("NewAppStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickNoBTN(GameObject obj)
	{
		Invoke("ExitApp", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void NewAppStart()
	{
		// Only the two store states checked here open a page; any other IapState just quits.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE)
		{
			Application.OpenURL("market://details?id=kr.lorberia.SummonHeroes");
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE)
		{
			Application.OpenURL("tstore://PRODUCT_VIEW/0000315277/1");
		}
		Application.Quit();
	}
	
	private void ExitApp()
	{
		Application.Quit();
	}
}
