/*
 * Holds one party of hero slots that lives across scene loads and is reached through a lazily
 * found singleton. InitPartyManager must run before any other party method, filling MaxParty slots
 * with reset heroes. SetLeader, GetMercHero and the stat totals then index into that list, and any
 * slot whose m_nMyHeroSQ is 0 counts as empty.
 */
using System.Collections.Generic;
using UnityEngine;

/* 
 * 함수 설명 
 
    • public static PartyManager instance 를 통해 인스턴스에 접근(??) 한다.

 */

public class PartyManager : MonoBehaviour
{
    /// <summary>
    /// Used only by InitPartyManager; GetMercHero reads index 5, so it needs at least six slots.
    /// </summary>
    [HideInInspector] public int MaxParty = 6;  //최대 배치 수
    List<HeroClass> m_ListParty = new List<HeroClass>();

    // Singleton PartyManager 함수 추가
    public static PartyManager s_instance = null;
    public static PartyManager instance
    {
        get
        {
            if (null == s_instance)
            {
                // The search result is cached; if none exists it logs, returns null and searches
                // again next time.
                s_instance = FindObjectOfType(typeof(PartyManager)) as PartyManager;

                if (null == s_instance)
                {
                    Debug.Log("Fail to get PartyManager Manager Instance");
                }

            }
            return s_instance;
        }
    }

    // 초기화
    public void InitPartyManager()
    {
        // Calling this twice appends another MaxParty slots, because the list is not cleared
        // first.
        for (int i = 0; i < MaxParty; i++)
        {
            HeroClass hero = new HeroClass();
            hero.HeroInit();
            m_ListParty.Add(hero);
        }
    }
    
    void Awake()
    {
        // Keeps this object and its party when a new scene loads.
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

    // 리더 설정
    public void SetLeader(HeroClass hero)
    {
        // Slot 0 is the leader; it throws if InitPartyManager has not run.
        m_ListParty[0].SetHero(hero);
    }

    // 파티 리스트 반환
    public List<HeroClass> GetPartyList()
    {
        // Returns the live list, so changes by callers change the party.
        return m_ListParty;
    }

    // 배치 리스트 초기화
    public void ClearPartylist()
    {
        for(int i = 0; i < m_ListParty.Count; i++)
        {
            // Slots are reset in place, so the count stays the same.
            m_ListParty[i].HeroInit();
        }
    }

    // 배치한 영웅의 총 체력
    public int GetTotalHealth()
    {
        int nTotalHealth = 0;

        for(int i = 0; i < m_ListParty.Count; i ++)
        {
            // Example: filled slots with HP 100, 80 and 50 total 230.
            if(m_ListParty[i].m_nMyHeroSQ != 0)
            {   
                Debug.Log("i : " + i.ToString() + " , HP : " + m_ListParty[i].GetHeroHP());
                nTotalHealth += m_ListParty[i].GetHeroHP();
            }
        }

        return nTotalHealth;
    }
  
    // 배치한 영웅의 총 방어력
    public int GetTotalDefense()
    {
        int nTotalDEF = 0;

        for(int i = 0; i < m_ListParty.Count; i ++)
        {
            if(m_ListParty[i].m_nMyHeroSQ != 0)
            {
                nTotalDEF += m_ListParty[i].m_nDEF;
            }
        }

        return nTotalDEF;
    }

    // 배치한 영웅의 총 회복력
    public int GetTotalHeal()
    {
        int nTotalHeal = 0;

        for(int i = 0; i < m_ListParty.Count; i ++)
        {
            if(m_ListParty[i].m_nMyHeroSQ != 0)
            {   
                nTotalHeal += m_ListParty[i].GetHeroREC();
            }
        }

        return nTotalHeal;
    }

    // 아레나 용병 영웅 반환
    public HeroClass GetMercHero()
    {
        return m_ListParty[5];
    }

    public HeroClass GetHeroIndex(long lSQ)
    {

        for(int i = 0; i < m_ListParty.Count; i ++)
        {
            // Passing 0 returns the first empty slot, not null.
            if(m_ListParty[i].m_nMyHeroSQ == lSQ)
            {
                return m_ListParty[i];
            }
        }

        return null;
    }

}
