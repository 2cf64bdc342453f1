/*
 * A singleton popup that only slides in to x = 0 with an appear animation and, 0.4 s after its OK
 * button, slides back out to WaitUIPosX; its labels are not set by this code.
 */
using UnityEngine;

public class ShopResultErrorPop : MonoBehaviour {

	#region 싱글톤 방식.
	public static ShopResultErrorPop s_instance = null;
	
	public static ShopResultErrorPop instance {
		get {
			// Found with FindObjectOfType on first access; when none exists the getter logs and
			// returns null.
			if (null == s_instance) {
				s_instance = FindObjectOfType(typeof(ShopResultErrorPop)) as ShopResultErrorPop;
				if (null == s_instance) {
					Debug.Log("Fail to get GameCrystalShopPop Manager Instance");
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

	public void ShowPop (bool isGame)
	{
		m_bShow = true;
		transform.localPosition = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);

		MainAni.animation.Play ("Appear_scaleMax1.1");
	}

	public void HidePop ()
	{
		m_bShow = false;
		transform.localPosition = new Vector3 (WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
	}
}
