/// <summary>
/// Holds one mail record as public fields with no behavior, which callers fill and read directly:
/// text, sender, gift amounts and the sender's leader stats.
/// </summary>
public class Mail
{
	public int mMail_SQ;
	public string mMail_Type;
	public string mSend_Type;
	public string mMail_Subject;
	public string mMail_Content;
	public int mGift_Crystal;
	public int mGift_Gold;
	public int mGift_Point;
	public int mGift_HRO_SQ;
	public string mSend_Mem_CD;
	public string mSend_Mem_Nnm;
	public int mSend_Mem_Exp_SQ;
	public int mLeader_HRO_SQ;
	public int mLeader_Curr_Lv;
	public int mLeader_Curr_Exp;
	public int mLeader_Max_Exp;
	public int mLeader_Curr_Skill_lv;
	public int mLeader_Curr_Cost;
	public int mLeader_Curr_HP;
	public int mLeader_Curr_ATK;
	public int mLeader_Curr_Heal;
	public int mLeader_Ad_HP;
	public int mLeader_Ad_ATK;
	public int mLeader_Ad_Heal;
	/// <summary>
	/// Receive time is a string, so callers must parse it before comparing or sorting by date.
	/// </summary>
	public string mMailReceiveDTTM;
	/// <summary>
	/// Read state is a string rather than a bool.
	/// </summary>
	public string mMailRead;
	public string mOrder_type;
}
