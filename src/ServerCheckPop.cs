/*
 * A message popup whose only button quits the application: ClickYesBTN plays the disappear
 * animation, and after 0.4 s HidePop moves it to WaitUIPosX and calls Application.Quit.
 */
using UnityEngine;

public class ServerCheckPop : MonoBehaviour {

	#region 싱글톤 방식.
	public static ServerCheckPop s_instance = null;
	
	public static ServerCheckPop instance {
		get {
			// Looked up lazily with FindObjectOfType on first use; if none exists, a message is
			// logged, null is returned and the search repeats on the next access.
			if (null == s_instance) {
				s_instance = FindObjectOfType(typeof(ServerCheckPop)) as ServerCheckPop;
				if (null == s_instance) {
					Debug.Log("Fail to get ServerCheckPop Manager Instance");
				}
			}
			return s_instance;
		}
	}
	#endregion

	public bool m_bShow = false;

	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;

	public float WaitUIPosX = 3000;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ClickYesBTN ()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke ("HidePop", 0.4f);
		
		MainAni.animation.Play ("DisAppear_scaleMax1.1");
	}

	public void ShowPop (string sMessage)
	{
		m_bShow = true;
		transform.localPosition = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);

		MainAni.animation.Play ("Appear_scaleMax1.1");

		Contents.text = sMessage;
		ContentsBG.text = sMessage;
	}

	public void HidePop ()
	{
		m_bShow = false;
		transform.localPosition = new Vector3 (WaitUIPosX, transform.localPosition.y, transform.localPosition.z);

		Application.Quit ();
	}
}
