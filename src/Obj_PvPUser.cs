using UnityEngine;

/// <summary>
/// 친구창에서 리더 하나와, 닉네임/정보 두개만 출력하기 위한 페이지
/// </summary>
public class Obj_PvPUser : MonoBehaviour
{	
	public Obj_CharThumbnail mLeaderThumbnail;  // 캐릭터 썸네일
	public MultiLanguageLabel mlb_NickName;            // 닉네임
	public MultiLanguageLabel mlb_Info2;               // 여기는 활동 시간(xxx 분 전)
		
	private GameObject mFunctionTarget;
	private string mFunctionName;
	
	private string mMemSQ;
	private string mNickNM;
	// 초기화
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Caches the callback target, method name, member key and nickname so ClickMe can report this
	/// entry later; info1 is accepted but never displayed.
	/// </summary>
	public void SettingPvPUser(HeroClass leader, string nickname, string info1, string info2, string mem_sq, GameObject ftarget = null, string fname = null)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mMemSQ = mem_sq;
		mNickNM = nickname;
		
		mLeaderThumbnail.SettingHeroInfo(leader, false);
		mLeaderThumbnail.SetSelectable(true);
		
		mlb_NickName.SetText_String(nickname);
		mlb_Info2.SetText_String(info2);
		mlb_Info2.SetFontSize(28);
		
	}
	
	public void ClickMe()
	{
		if(mFunctionTarget != null)
		{
			// The receiver gets one string, member key and nickname joined by ';', so a nickname
			// containing ';' makes the split ambiguous. With no target set, clicks do nothing.
			string ainf = mMemSQ + ";" + mNickNM;
			mFunctionTarget.SendMessage(mFunctionName, ainf);
		}
	}
}
