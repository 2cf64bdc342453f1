/*
 * Holds the experience table rows added to m_listExpTable and looks them up by sequence number;
 * like the other managers it is a singleton found in the scene on first access and kept across
 * scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExptableManager:MonoBehaviour
{
	public static ExptableManager s_instance = null;
	private List<ExpTableClass> m_listExpTable = new List<ExpTableClass>();

	//싱글톤
	public static ExptableManager instance{
		get{
			if(null == s_instance){
				s_instance = GameObject.FindObjectOfType(typeof(ExptableManager)) as ExptableManager;
				if(null == s_instance){
					Debug.Log("Fail to get ShopManager Manager Instance");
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

	public void ClearExpTable()
	{
		m_listExpTable.Clear();
	}
	
	public void AddExpTable(ExpTableClass exptable)
	{
		m_listExpTable.Add(exptable);
	}
	
	public ExpTableClass GetExpTable(int nLvSQ)
	{
		// Linear search: with duplicate m_nEXP_SQ values the first added row wins, and a missing
		// number returns null.
		for (int i = 0; i < m_listExpTable.Count; i++)
		{
			if(m_listExpTable[i].m_nEXP_SQ == nLvSQ)
			{
				return m_listExpTable[i];
			}
		}
		
		return null;
	}

}
