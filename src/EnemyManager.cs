/*
 * Keeps every enemy loaded for all stages in m_ListEnemy and, for the stage being played, a second
 * list m_ListEnterEnemy of the enemies that entered it; both hold the same HeroClass objects. A
 * stage runs as InitEnterEnemy, then SetStageEnemy, after which AddDieCount and isStageEnd track
 * deaths against the entered list. The drop queries and GetBoss scan the full list by stage
 * number.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
	//스테이지 별로 출연하는 적 manager script
	private List<HeroClass> m_ListEnemy = new List<HeroClass>();
	
	private List<HeroClass> m_ListEnterEnemy = new List<HeroClass>();

	public int m_nDieCount = 0;

	public static EnemyManager s_instance = null;
	
	//싱글톤
	public static EnemyManager instance{
		get{
			// Looked up lazily and cached; if no EnemyManager is in the scene the getter logs and
			// returns null, and it searches again on the next call.
			if(null == s_instance){
				s_instance = GameObject.FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
				if(null == s_instance){
					Debug.Log("Fail to get EnemyManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	void Awake()
	{
		// Keeps this object, and the enemy lists it holds, alive across scene loads.
		DontDestroyOnLoad(this);
	}

	public void InitEnterEnemy()
	{
		m_nDieCount = 0;
		// Whatever the RemoveRange leaves, the Clear below empties the list, and the die count is
		// reset so AddDieCount starts from zero.
		if(m_ListEnterEnemy.Count > 0)
		{
			m_ListEnterEnemy.RemoveRange(0, m_ListEnterEnemy.Count-1);
		}
		m_ListEnterEnemy.Clear();
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void ClearEnemyList()
	{
		m_ListEnemy.Clear();
	}
	
	public void AddEnemyList(HeroClass Enemy)
	{
		m_ListEnemy.Add(Enemy);
	}
	
	public List<HeroClass> GetEnemyList()
	{
		return m_ListEnemy;
	}

	public int GetDropCount(int nStage)
	{
		int nCount = 0;
		for(int i=0 ; i<m_ListEnemy.Count ; i++)
		{
			// Any drop flag other than "N", null included, counts; e.g. flags "N", "H", "G" for
			// stage 3 give 2.
			if(m_ListEnemy[i].m_nStageNo == nStage && m_ListEnemy[i].m_sDropYN != "N")
			{
				nCount += 1;
			}
		}

		return nCount;
	}
	

	public int GetDropRuneCount(int nStage) 
	{
		int nCount = 0;
		for(int i=0 ; i<m_ListEnemy.Count ; i++)
		{
			if(m_ListEnemy[i].m_nStageNo == nStage && m_ListEnemy[i].m_sDropYN == "H")
			{
				nCount ++;
			}
		}
		
		return nCount;
	}
	
	public int GetDropGoldCount(int nStage)
	{
		int nCount = 0;
		for(int i=0 ; i<m_ListEnemy.Count ; i++)
		{
			if(m_ListEnemy[i].m_nStageNo == nStage && m_ListEnemy[i].m_sDropYN == "G")
			{
				// Sums gold instead of counting: two "G" enemies with 50 and 30 gold give 80.
				nCount += m_ListEnemy[i].m_nDropGold;
			}
		}
		
		return nCount;
	}

	public List<HeroClass> GetEnterEnemyList()
	{
		return m_ListEnterEnemy;
	}

	public HeroClass GetEnterEnemy(int nIndex)
	{
		// An index at or past Count gives null; a negative index still throws from the list
		// indexer.
		if(m_ListEnterEnemy.Count <= nIndex)
		{
			return null;
		}
		
		return m_ListEnterEnemy[nIndex];
	}
	
	public int CurrentEnemyCount()
	{
		return m_ListEnterEnemy.Count;
	}

	public float GetTotalWidth()
	{
		float fTotalWidth = 0.0f;
		for(int i=0 ; i<m_ListEnterEnemy.Count ; i++)
		{
			Vector2 vec = GameManager.instance.GetImageSize(m_ListEnterEnemy[i].m_sEnemySizeType);
			fTotalWidth += vec.x;
		}

		return fTotalWidth;
	}

	/// <summary>
	/// Appends without clearing, so call InitEnterEnemy first or the previous stage's enemies stay
	/// in the entered list.
	/// </summary>
	public void SetStageEnemy(int nStage)
	{
		for(int i=0 ; i<m_ListEnemy.Count ; i++)
		{
			if(m_ListEnemy[i].m_nStageNo == nStage)
			{
				m_ListEnterEnemy.Add(m_ListEnemy[i]);
			}
		}
	}

	public bool isStageEnd()
	{
		int nCount = 0; 
		
		for(int i=0 ; i<m_ListEnterEnemy.Count ; i++)
		{
			if(m_ListEnterEnemy[i].m_nCurrentEnemyHP <= 0)
			{
				nCount++; 
			}
		}
		
		// An empty entered list makes both counts zero, so a stage with no enemies reports ended.
		if(nCount == m_ListEnterEnemy.Count)
		{
			return true; 	
		}

		return false;
	}

	public HeroClass GetBoss(int nStageNO)
	{
		for(int i=0 ; i<m_ListEnemy.Count ; i++)
		{
			// Returns the first enemy in load order with that stage number, or null if the stage
			// has none.
			if(m_ListEnemy[i].m_nStageNo == nStageNO)
			{
				return m_ListEnemy[i];
			}
		}
		
		return null;
	}

	public void AddDieCount()
	{
		GameManager.instance.WriteLog("AddDieCount Start!! ");
		m_nDieCount++;
		GameManager.instance.WriteLog("AddDieCount m_nDieCount!! " + m_nDieCount + ", m_ListEnterEnemy.Count : " + m_ListEnterEnemy.Count);
		// Compared against the entered count, so with an empty entered list the first call already
		// reports all dead; m_nDieCount is only reset by InitEnterEnemy.
		if(m_nDieCount >= m_ListEnterEnemy.Count)
		{
			GameManager.instance.WriteLog("CheckEnemyAllDie");
			mg_dungeon.instance.CheckEnemyAllDie(true);
		}
	}

	public void DestoryEnemylist()
	{
		// Releases the atlas of every loaded enemy, not just the current stage's; the lists
		// themselves are left intact.
		for(int i=0 ; i<m_ListEnemy.Count ; i++)
		{
			GameManager.instance.DestoryAtlas(m_ListEnemy[i].m_sAtlasName);
		}
	}
}
