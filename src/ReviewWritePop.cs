/*
 * Runs a review request popup: Yes opens a store page for some IAP states and reports the review
 * to the server, and No skips ahead. A successful reply updates the player's gold, honor and
 * review flag and shows a reward panel. The exits through OKComplete or NoComplete hand off to
 * FriendAddMercReward and hide this object. A timeout driven by Update and an error popup with
 * retry and cancel cover failed replies, and button handlers wait 0.4 s so disappear animations
 * play first.
 */
using UnityEngine;
using LitJson;

public class ReviewWritePop : MonoBehaviour
{
	public float WaitUIPosX = 900f;

	public GameObject ReviewWriteOK;
	public GameObject ReviewWriteCon;

	public UILabel ReviewWriteOK_Contents;
	public UILabel ReviewWriteOK_ContentsBG;
	public UILabel ReviewWriteCon_Contents;
	public UILabel ReviewWriteCon_ContentsBG;
	public UILabel ReviewWriteCon_Contents2;
	public UILabel ReviewWriteCon_ContentsBG2;

	public FriendAddMercRewardPop FriendAddMercReward;

	public Obj_Popup mObj_ServerCallErrorPopup;

	#region 서버 통신 타임아웃
	float m_fStartTimeOutTime;
	float m_fTimeOutTimeLimit = 30f;
	bool m_bStartTimeOutCheck = false;
	#endregion


	// Use this for initialization
	void Awake()
	{
		// Starts hidden and far off screen until ShowReviewPopup is called.
		gameObject.SetActiveRecursively (false);
		transform.position = new Vector3 (3000f, 0f, 100f);
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		#region 서버 통신 타임아웃
		if (m_bStartTimeOutCheck == true) {
			m_fStartTimeOutTime += Time.deltaTime;
			
			// With the 30 s limit set by CallServer_ReviewData, about 30 s without a reply shows
			// the retry popup.
			if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit) {
				StopTimeOut ();
				RetryPopupCall ();
			}
		}
		#endregion
	}

	public void ShowReviewPopup ()
	{
		gameObject.SetActiveRecursively (true);
		transform.position = new Vector3 (0f, 0f, 100f);

		// Both panels start collapsed to zero scale; only ReviewWriteCon gets its appear animation
		// here, while ReviewWriteOK stays collapsed until ShowReviewOK.
		ReviewWriteOK.transform.localPosition = new Vector3 (0, 0, -110);
		ReviewWriteOK.transform.localScale = new Vector3 (0, 0, 1);

		ReviewWriteCon.transform.localPosition = new Vector3 (0, 0, -110);
		ReviewWriteCon.transform.localScale = new Vector3 (0, 0, 1);

		ReviewWriteCon.animation.Play ("Appear_scaleMax1.1");

		// BAIDU builds get text 100438 for the main message; every other IAP state gets 92097.
		if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU) {
			ReviewWriteCon_Contents.text = CMData.instance.GetText (100438);
			ReviewWriteCon_ContentsBG.text = CMData.instance.GetText (100438);	
		} else {
			ReviewWriteCon_Contents.text = CMData.instance.GetText (92097);
			ReviewWriteCon_ContentsBG.text = CMData.instance.GetText (92097);
		}

		ReviewWriteCon_Contents2.text = CMData.instance.GetText (92098);
		ReviewWriteCon_ContentsBG2.text = CMData.instance.GetText (92098);
	}
	public void ShowReviewOK (int nGold, int nHonor)
	{
		ReviewWriteOK.animation.Play ("Appear_scaleMax1.1");

		// Text 92099 takes two arguments: {0} is a newline, text 90031, the gold and " , ", and
		// {1} is text 90049, the honor and a newline; for 500 gold, {0} ends in "500 , ".
		string sReword = string.Format (CMData.instance.GetText (92099), "\n" + CMData.instance.GetText (90031) + " " + nGold.ToString () + " , ",
		                                CMData.instance.GetText (90049) + " " + nHonor.ToString () + "\n");

		ReviewWriteOK_Contents.text = sReword;
		ReviewWriteOK_ContentsBG.text = sReword;
	}

	public void BTN_OK ()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke ("OKComplete", 0.4f);

		ReviewWriteOK.animation.Play ("DisAppear_scaleMax1.1");
	}
	public void BTN_NO ()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke ("NoComplete", 0.4f);		

		ReviewWriteCon.animation.Play ("DisAppear_scaleMax1.1");
	}

	/// <summary>
	/// OKComplete and NoComplete do the same thing: start FriendAddMercReward, then park this popup
	/// at WaitUIPosX and deactivate it.
	/// </summary>
	void OKComplete ()
	{
		FriendAddMercReward.gameObject.SetActiveRecursively (true);
		FriendAddMercReward.SettFriendAddMercRewardPop ();

		transform.position = new Vector3 (WaitUIPosX, 0f, 100f);
		gameObject.SetActiveRecursively (false);
	}
	void NoComplete ()
	{
		FriendAddMercReward.gameObject.SetActiveRecursively (true);
		FriendAddMercReward.SettFriendAddMercRewardPop ();

		transform.position = new Vector3 (WaitUIPosX, 0f, 100f);
		gameObject.SetActiveRecursively (false);
	}

	public void BTN_YES ()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		Invoke ("YesComplete", 0.4f);

		ReviewWriteCon.animation.Play ("DisAppear_scaleMax1.1");
	}

	void YesComplete ()
	{
		// Only the IAP_GOOGLE and IAP_TSTORE states open a store page; for any other state the
		// server call below still runs.
		if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE) {
			Application.OpenURL ("market://details?id=kr.lorberia.SummonHeroes");
		} else if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE) {
			Application.OpenURL ("tstore://PRODUCT_VIEW/0000315277/1");
		}

		CallServer_ReviewData ();
	}

	#region 서버 통신 타임아웃
	void StartTimeOut (float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = true;
	}
	void StopTimeOut ()
	{
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = false;
	}
	
	void RetryPopupCall ()
	{
		Page_StandBy.instance.Hide ();	// 로딩창 숨기기
		
		mObj_ServerCallErrorPopup.ShowPopup (CMData.instance.GetText (92062), gameObject, string.Empty, string.Empty, string.Empty,
		                                     "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}
	#endregion

	void CallServer_ReviewData ()
	{
		// Restarted on every call, including retries and the repeat after a lite login, so each
		// request gets a fresh 30 s window.
		StartTimeOut (30f);
		Page_StandBy.instance.Show ();
		ServerManager.instance.SCall_ReviewData (gameObject, "Receive_ReviewData");
	}
	void Receive_ReviewData (string result)
	{
		// Stopped first so the timeout cannot raise a retry popup for a reply that already
		// arrived.
		StopTimeOut ();

		if (result != string.Empty) {
			JsonData resultObject = JsonMapper.ToObject (result);

			// The result field is compared as a string: "1" is success, "-11" closes the flow
			// through OKComplete, "0" runs a lite login and then repeats the request, and anything
			// else shows the retry popup.
			if (resultObject ["result"].ToString () == "1") {
				int evt_gold = CMFunction.GetJsonStringToInt (resultObject ["code_data"] ["evt_gold"].ToString ().Trim ());
				int evt_point = CMFunction.GetJsonStringToInt (resultObject ["code_data"] ["evt_point"].ToString ().Trim ());
				
				// Player gold and honor are overwritten with the totals in rmem_data, while the
				// evt_ values are only shown as the reward.
				CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt (resultObject ["rmem_data"] ["mem_gold"].ToString ().Trim ());
				CMData.instance.mPlayerInfo.m_nHonorPoint = CMFunction.GetJsonStringToInt (resultObject ["rmem_data"] ["honor_point"].ToString ().Trim ());
				CMData.instance.mPlayerInfo.m_isReview = true;
				PlayerPanelControl.instance.SetPlayerInfo ();
				
				Page_StandBy.instance.Hide ();
				ShowReviewOK (evt_gold, evt_point);
			} else if (resultObject ["result"].ToString () == "-11") {
				Page_StandBy.instance.Hide ();
				OKComplete ();
			} else if (resultObject ["result"].ToString () == "0") {
				ServerManager.instance.CallServer_LiteLogin (gameObject, "Receive_ResultLiteLogin");
			} else {
				Page_StandBy.instance.Hide ();
				mObj_ServerCallErrorPopup.ShowPopup (CMData.instance.GetText (92062), gameObject, string.Empty, string.Empty, string.Empty,
				                                     "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		} else {
			Page_StandBy.instance.Hide ();
			mObj_ServerCallErrorPopup.ShowPopup (CMData.instance.GetText (92062), gameObject, string.Empty, string.Empty, string.Empty,
			                                     "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	void Receive_ResultLiteLogin ()
	{
		CallServer_ReviewData ();
	}

	#region 에러 팝업 Callback.
	void ClickRetry_FromPopup ()
	{
		CallServer_ReviewData ();
	}
	void ClickCancel_FromPopup ()
	{
		// Cancelling still moves on to FriendAddMercReward as if the flow had finished.
		OKComplete ();
	}
	#endregion
}
