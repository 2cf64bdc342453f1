using UnityEngine;

/// <summary>
/// Holds references to reward and inventory popups; StopAniFriendAddMerc currently does nothing.
/// </summary>
public class PopupAniControl : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		
	}
	// Update is called once per frame
	void Update ()
	{
		
	}

	#region FriendAddMercReward
	public FriendAddMercRewardPop FriendAddMercReward;
	public InventoryWarringPop InventoryWarring;

	public void StopAniFriendAddMerc ()
	{
		
	}
	#endregion
}
