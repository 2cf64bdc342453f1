/*
 * Holds the shop catalog and the currency goods as two in-memory lists. Outside code fills them
 * with the Add methods, empties them with the Clear methods and looks items up by key. The scene
 * object is reached through the static instance property and survives scene loads, so the lists
 * persist until cleared. SetShopList must run after the shop items are added, because it passes
 * the current item count to the crystal purchase control.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour {
    // 크리스탈 구매
    public ShopCrystalBuyControl ShopCrystalBuyCon;
    // 상점 상품
    private List<ShopClass> m_listShopList = new List<ShopClass>();
    private List<GoodClass> m_listGoodList = new List<GoodClass>();

    #region 글로벌 접속용 시스템
	public static ShopManager s_instance = null;

    public static ShopManager instance
    {
        get
        {
            if (null == s_instance)
            {
                // Searches the scene only while nothing is cached. If no object exists it logs and
                // returns null, and the next call searches again.
                s_instance = FindObjectOfType(typeof(ShopManager)) as ShopManager;

                if (s_instance == null)
                    Debug.Log("Fail to get ShopManager Manager Instance");
            }
            return s_instance;
        }
    }
	#endregion

	void Awake () {
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public List<ShopClass> GetShopList()
    {
        // Returns the live list, not a copy, so any changes the caller makes alter the stored
        // catalog.
        return m_listShopList;
    }
    public List<GoodClass> GetGoodList()
    {
        return m_listGoodList;
    }
    // 상점
    public void ClearShopList()
    {
        m_listShopList.Clear();
    }
    // 재화
    public void ClearGoodList()
    {
        m_listGoodList.Clear();
    }
    // 상점 리스트 
    public void AddShopItem(ShopClass item)
    {
        m_listShopList.Add(item);
    }
    public void AddGoodItem(GoodClass item)
    {
        m_listGoodList.Add(item);
    }
    public void SetShopList()
    {
        ShopCrystalBuyCon.CreateDummyList(m_listShopList.Count);
    }
    public ShopClass GetShopItem(string sSQ)
    {
        // Linear scan: the first item whose m_sCHG_SQ equals the key wins, and null means no
        // match.
        for (int i = 0; i < m_listShopList.Count; i++)
        {
            if (m_listShopList[i].m_sCHG_SQ == sSQ)
            {
                return m_listShopList[i];
            }
        }
        return null;
    }

    public GoodClass GetGoodItem(string sCode)
    {
        for (int i = 0; i < m_listGoodList.Count; i++)
        {
            if (m_listGoodList[i].m_sGD_CD == sCode)
            {
                return m_listGoodList[i];
            }
        }
        return null;
    }
}
