/*
 * Shows one party member in battle: SetPlayer loads its thumbnail and attribute,
 * ReserveAttackPower stores a damage value that SetAttackPower later shows as bouncing text
 * together with a short 0.1 second enlargement of the window animation, and the skill effect
 * objects are switched as a pair. OnPress keeps m_bClick true while the slot is held.
 */
using UnityEngine;

public class PartyPlayerControl : MonoBehaviour
{
    public UISprite mCharAtt;
    public UISprite mMyCharImg;
    public battle_EffectText mTextAni;
    private int mReserveDamage;

    private string m_sAtt;
    public string sAtt
    {
        get { return m_sAtt; }
    }

    public tk2dAnimatedSprite mWindowAni;
    bool m_bBbangStart = false;
    float m_fWinEffTime = 0f;
    Vector3 m_vBackScale;
    Vector3 m_cCalScale;

    public bool m_bClick;
    public tk2dAnimatedSprite UseSkillAni;
    public tk2dAnimatedSprite FullSkillAnil;

    void Awake()
    {
        UseSkillAni.gameObject.SetActiveRecursively(false);
        mWindowAni.gameObject.SetActiveRecursively(false);
        FullSkillAnil.gameObject.SetActiveRecursively(false);

        // Base scale is captured before any pulse so Update can restore it; the pulse scale is
        // 110% on x and y with z kept, e.g. (2, 2, 1) becomes (2.2, 2.2, 1).
        m_vBackScale = mWindowAni.transform.localScale;
        m_cCalScale = new Vector3(m_vBackScale.x * 1.1f, m_vBackScale.y * 1.1f, m_vBackScale.z);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bBbangStart)
        {
            mWindowAni.transform.localScale = m_cCalScale;

            m_fWinEffTime += Time.deltaTime;
            // Once 0.1 s has passed the scale snaps back; the window animation object itself stays
            // active until HideWindEffect.
            if (m_fWinEffTime >= 0.1f)
            {
                m_bBbangStart = false;
                mWindowAni.transform.localScale = m_vBackScale;
            }
        }
    }

    public void SetPlayer(HeroClass Player)
    {
        Debug.Log(Player.m_sThumbnailAtlas);
        // A hero without its own thumbnail atlas falls back to "ThumbnailAtlas"; the sprite name
        // is always the hero ID plus "_thm".
        if (Player.m_sThumbnailAtlas == null)
        {
            mMyCharImg.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
        }
        else
        {
            mMyCharImg.atlas = GameManager.instance.GetAtlasName(Player.m_sThumbnailAtlas);
        }
        mMyCharImg.spriteName = Player.m_sHeroID + "_thm";
        mMyCharImg.MakePixelPerfect();

        
        // Clears any damage reserved for a previous hero.
        mReserveDamage = 0;

        m_sAtt = Player.m_sAtt;
        mTextAni.Init(m_sAtt);

        
        
        

    }

    public void ShowFullSkillEff()
    {
        FullSkillAnil.gameObject.SetActiveRecursively(true);
        UseSkillAni.gameObject.SetActiveRecursively(true);
        UseSkillAni.Play();
    }

    public void HideFullSkillEff()
    {
        FullSkillAnil.gameObject.SetActiveRecursively(false);

        UseSkillAni.Stop();
        UseSkillAni.gameObject.SetActiveRecursively(false);
    }


    /// <summary>
    /// Only stores the value; nothing is shown until SetAttackPower runs.
    /// </summary>
    public void ReserveAttackPower(int damage)
    {
        mReserveDamage = damage;
    }

    public void SetAttackPower()
    {
        mWindowAni.gameObject.SetActiveRecursively(true);
        m_bBbangStart = true;
        m_fWinEffTime = 0f;

        mTextAni.StartBounce(mReserveDamage);
    }

    public void ShowBBangTuigiAni(int damage)
    {
        mTextAni.StartBounce(damage);
    }

    public void HideWindEffect()
    {
        mWindowAni.gameObject.SetActiveRecursively(false);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_bClick = true;
        }
        else
        {
            m_bClick = false;
        }
    }

    public void ShowUseSkillEffect()
    {
    }
}
