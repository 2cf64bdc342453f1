/*
 * A singleton kept alive across scene loads that carries battle results: a list of dropped heroes,
 * the battle and result data objects, a result code, a reward point count and a mana change time
 * string. SetRealMemSQ writes MyHeroSQ onto every dropped hero whose m_nTMP_SQ equals TmpSQ, and
 * leaves the list unchanged when none match. The instance getter returns null when no such
 * component is in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultDataManager: MonoBehaviour {
	public static ResultDataManager s_instance = null;
	public static ResultDataManager instance {
		get {
			if (null == s_instance) {
				s_instance = FindObjectOfType (typeof(ResultDataManager)) as ResultDataManager;
				if (null == s_instance) {
					Debug.Log ("Fail to get ResultDataManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	#region Monobehavior functions
	void Awake () {
		DontDestroyOnLoad (this);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	#endregion
	
	public List<HeroClass> m_ListDropHero = new List<HeroClass> ();
	
	public BattleData m_BattleData = new BattleData(); // 결과창에 잠깐보여줄 전투데이터
	public ResultData m_ResultData = new ResultData(); // 게임 하기전에 유저데이터
	
	string m_sResultCode = string.Empty;
	public string ResultCode {
		get { return m_sResultCode; }
		set { m_sResultCode = value; }
	}
	
	public int m_nMercRewrdPoint;
	
	public string m_sManaChangeDTTM = string.Empty;
	
	public void ClearDropHero () {
		m_ListDropHero.Clear ();		
	}
	
	public void AddDropHero (HeroClass hero) {
		m_ListDropHero.Add (hero);
	}
	
	public void SetRealMemSQ (int TmpSQ, int MyHeroSQ) {
		for (int i = 0; i < m_ListDropHero.Count; i++) {
			if (m_ListDropHero[i].m_nTMP_SQ == TmpSQ) {
				m_ListDropHero [i].m_nMyHeroSQ = MyHeroSQ;
			}
		}
	}
}
