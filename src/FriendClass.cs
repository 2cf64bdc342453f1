/// <summary>
/// Plain data record of a friend's ID, nickname, level and leader values.
/// </summary>
public class FriendClass
{
	public string mID;

	public string mNickName;

	public int mUserLevel;

	public int mKeepTime;

	public int mFriendLeaderNum;

	public int mFriendLeaderLevel;

	public int mEventSocialPoint;
}
