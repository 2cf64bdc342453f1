/*
 * Popup that asks before downloading new resources: Yes hides it and hands control to
 * LoadCon.GetPatchList, No quits the app, each after the 0.4 s disappear animation.
 */
using UnityEngine;

public class NewDownloadDataPopControl : MonoBehaviour
{
	//새 리소스 다운로드 알림 System Contents
	public UILabel Contents;
	public GameObject MainAni;
	public LoadingControl LoadCon;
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
		Invoke("DownLoadStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickNoBTN(GameObject obj)
	{
		Invoke("ExitApp", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void DownLoadStart()
	{
		// Moves the popup out to WaitUIPosX (900 by default) before deactivating it, which is why
		// SetContents moves it back to x 0 on the next show.
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		this.gameObject.SetActiveRecursively(false);
		LoadCon.GetPatchList();
	}
	
	private void ExitApp()
	{
		Application.Quit();
	}	
}
