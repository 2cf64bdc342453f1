/*
 * Keeps pending payment order numbers and their server keys in two parallel lists that survive
 * scene loads. AddList and ClearList change both lists together, so index i in one matches index i
 * in the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentManager : MonoBehaviour {

	public List<string>			m_listPaymentInfo = new List<string>(); 
	public List<string>			m_listServerKey = new List<string>();

	public static PaymentManager s_instance = null;
	
	public static PaymentManager instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(PaymentManager)) as PaymentManager;
				if(s_instance == null)
				{
					Debug.Log("Fail to get PaymentManager Instance");
				}
			}
			return s_instance;
		}
	}
	
	void Awake() 
	{
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ClearList()
	{
		m_listPaymentInfo.Clear ();
		m_listServerKey.Clear ();
	}

	public void AddList(string sOrderNum, string sServerKey)
	{
		m_listPaymentInfo.Add (sOrderNum);
		m_listServerKey.Add (sServerKey);
	}

	public bool CheckPayment()
	{
		if ( m_listPaymentInfo.Count > 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Returns the newest entry's index, so three entries give 2. An empty list also gives 0, the
	/// same as one entry; CheckPayment tells them apart.
	/// </summary>
	public int GetLastIDX()
	{
		if ( m_listPaymentInfo.Count <= 0)
			return 0;
		else
			return m_listPaymentInfo.Count - 1;
	}

}
