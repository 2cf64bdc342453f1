/*
 * Holds the friend entries in a list that persists across scene loads, reached through a singleton
 * found in the scene on first access.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendManager : MonoBehaviour
{

	List<FriendClass> m_listFriendList = new List<FriendClass>();

	public static FriendManager s_instance = null;
	
	//싱글톤
	public static FriendManager instance{
		get{
			if(null == s_instance){
				s_instance = GameObject.FindObjectOfType(typeof(FriendManager)) as FriendManager;
				if(null == s_instance){
					Debug.Log("Fail to get FriendManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public List<FriendClass> GetList()
	{
		// Returns the live list, so callers that add or remove through it change the manager's own
		// data.
		return m_listFriendList;
	}
	
	public void AddFriend(FriendClass item)
	{
		m_listFriendList.Add(item);
	}

}
