/*
 * Manages the player's side of a battle: a health label and gage bar that move toward each new
 * value, buff icons, fever and over-attack effects, and the main character that SetMainChar moves
 * into this area. SetHealth must come first to set the maximum; damage and healing then go through
 * SetBarValue, which scales the bar with iTween and sets a per-frame step that BarAnimation, run
 * from Update, uses to count the label toward the new value. Hits also shake the area along a
 * random path and, when the shake ends, count toward ending the enemy turn.
 */
using UnityEngine;

public class PlayerAreaControl : MonoBehaviour
{
    public UILabel HealthText;
    public UILabel HealthTextBG;
    public UISlicedSprite GageBar;
    /// <summary>
    /// X scale of the gage bar at full health; the bar's width is this value times current over
    /// maximum health.
    /// </summary>
    public float MaxGageScale =655.2f;

    private float m_fCurrentHealth;
    private float m_fMaxHealth;

    public int nHitCount
    {
        get { return m_nHitCount; }
        set { m_nHitCount = value; }
    }


    public float fCurrentHealth
    {
        get { return m_fCurrentHealth; }
    }

    public float fMaxHealth
    {
        get { return m_fMaxHealth; }
    }

    private float m_fDamage;
    private bool m_bDamage;
    private bool m_bHeal;
    private float m_fHeal;

    Vector3 mMyObjectPos;

    public battle_EffectText mHPDamage;
    

    /// <summary>
    /// m_nPlusNum is the amount added to the shown health each frame, and m_bPreHealth is the
    /// health value the label currently shows while it catches up to m_fCurrentHealth.
    /// </summary>
    private int m_nPlusNum;
    private float m_bPreHealth;
    public tk2dAnimatedSprite HealthAni;
    
    private float m_fCrossShowTime = 0f;
    private bool m_bCrossShow = false;
    private float m_fMovePoint = 0f;
    private Vector3 m_vStartMovePoint;
    private float m_fBackX;

    public GameObject MainChar1Pos;
    public GameObject MainChar2Pos;
    public MainCharControl PlayerChar;
    /// <summary>
    /// Hits received in the current enemy turn; Hit increments it and EndMove compares it with the
    /// dungeon's enemy attack count.
    /// </summary>
    private int m_nHitCount;
    public UISprite[] m_PlayerBuffSprList;

    bool test = false;
    HeroClass SkillHero;
    public GameObject FeverEffect;
    public tk2dAnimatedSprite[] FeverMat;
    bool m_bStartFever = false;
    float m_fFeverColorChangeTime = 0f;
    float m_fFeverColorChangeTimeLimit = 0.2f;
    bool m_bChangeColor = false;
    public Transform MainCharPos;
    public GameObject CharFeverEffectBurn;

    public bool m_bOverAttack = false;

    public GameObject PlayerPvPArea;
    public UILabel m_txtPlayerInfo;
    public UILabel m_txtPlayerInfoBG;

    [HideInInspector]
    public bool m_bHitProcessEnd = false;

    /// <summary>
    /// Hides the heal animation, every buff icon, the fever burn effect and the PvP info panel so
    /// each starts off until its own method turns it on.
    /// </summary>
    void Awake()
    {
        HealthAni.Stop();
        HealthAni.gameObject.SetActiveRecursively(false);

        for (int i = 0; i < m_PlayerBuffSprList.Length; i++)
        {
            m_PlayerBuffSprList[i].gameObject.SetActiveRecursively(false);
        }

        CharFeverEffectBurn.SetActiveRecursively(false);

        PlayerPvPArea.SetActiveRecursively(false);
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Clears m_bCrossShow 1.5 s after a heal below maximum set it.
        if (m_bCrossShow)
        {
            m_fCrossShowTime += Time.deltaTime;
            if (m_fCrossShowTime >= 1.5f)
            {
                m_fCrossShowTime = 0f;
                m_bCrossShow = false;



            }
        }

        // Runs every frame so the health label keeps stepping toward its target after each change.
        BarAnimation();
    }

    /// <summary>
    /// nIndex must be a valid slot of m_PlayerBuffSprList. Several codes share one sprite: AT01 and
    /// AT04 both show AT02, AC01 and AT16 show AC01, AT20 and AT21 show AT20. An unlisted code
    /// still activates the slot but keeps whatever sprite name it had.
    /// </summary>
    public void SettingBuffList(string sType, int nIndex)
    {
        m_PlayerBuffSprList[nIndex].gameObject.SetActiveRecursively(true);
        if (sType == "AC04")
            m_PlayerBuffSprList[nIndex].spriteName = "AC04";
        else if (sType == "AT01")
            m_PlayerBuffSprList[nIndex].spriteName = "AT02";
        else if (sType == "AR01")
            m_PlayerBuffSprList[nIndex].spriteName = "AR01";
        else if ((sType == "AC01") || sType == "AT16")
            m_PlayerBuffSprList[nIndex].spriteName = "AC01";
        else if (sType == "AT04")
            m_PlayerBuffSprList[nIndex].spriteName = "AT02";
        else if ((sType == "AT20") || sType == "AT21")
            m_PlayerBuffSprList[nIndex].spriteName = "AT20";
    }

    /// <summary>
    /// Only hides the slots; sprite names are left as they were.
    /// </summary>
    public void ClearBuffList()
    {
        for (int i = 0; i < m_PlayerBuffSprList.Length; i++)
        {
            m_PlayerBuffSprList[i].gameObject.SetActiveRecursively(false);
        }
    }


    /// <summary>
    /// Moves the shown value by one step of m_nPlusNum and clamps it at the target from whichever
    /// side it approaches, so it never overshoots. Example: dropping from 1000 to 700 gives a step
    /// of -15, reaching 700 after 20 frames. The label is rewritten only on frames where the values
    /// differ.
    /// </summary>
    private void BarAnimation()
    {
        if (m_bPreHealth != m_fCurrentHealth)
        {
            m_bPreHealth += m_nPlusNum;
            if (m_nPlusNum > 0)
            {
                if (m_bPreHealth >= m_fCurrentHealth)
                {
                    m_bPreHealth = m_fCurrentHealth;
                }
            }
            else
            {
                if (m_bPreHealth <= m_fCurrentHealth)
                {
                    m_bPreHealth = m_fCurrentHealth;
                }
            }
            HealthText.text = GameManager.instance.GetNumToString((int)m_bPreHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth);
            HealthTextBG.text = HealthText.text;
        }
    }





    /// <summary>
    /// Sets current and shown health directly with no animation; the maximum is left as is, so
    /// SetHealth must have set it first or the bar ratio is computed against a zero maximum.
    /// </summary>
    public void LoadSetHeal(int nHP)
    {
        m_bPreHealth = m_fCurrentHealth = nHP;

        HealthText.text = GameManager.instance.GetNumToString((int)m_fCurrentHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth);
        HealthTextBG.text = HealthText.text;
        GageBar.transform.localScale = new Vector3((m_fCurrentHealth / m_fMaxHealth) * MaxGageScale, GageBar.transform.localScale.y, 1f);
    }



    /// <summary>
    /// Starts a battle at full health: maximum, current and shown values all become fMaxHealth and
    /// the bar is drawn at MaxGageScale.
    /// </summary>
    public void SetHealth(float fMaxHealth)
    {
        mHPDamage.Init("6");

        m_bPreHealth = m_fCurrentHealth = m_fMaxHealth = fMaxHealth;

        HealthText.text = GameManager.instance.GetNumToString((int)m_fCurrentHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth); ;
        HealthTextBG.text = HealthText.text;
        GageBar.transform.localScale = new Vector3((m_fCurrentHealth / m_fMaxHealth) * MaxGageScale, GageBar.transform.localScale.y, 1f);
    }

    /// <summary>
    /// Turning fever on starts the fever idle clip, the area effect, the start sound and the burn
    /// effect; turning it off stops the sound, returns the character to Idle_Animation and hides
    /// both effects.
    /// </summary>
    public void SetFeverMode(bool Result)
    {
        if (Result)
        {
            CharFeverMode(true);
            FeverEffect.SetActiveRecursively(true);
            SoundManager.instance.PlaySound("Fever_Start",true);
            CharFeverEffectBurn.SetActiveRecursively(true);
            m_bStartFever = true;
        }
        else
        {
            SoundManager.instance.StopSound("Fever_Start");
            CharAniIdle();
            FeverEffect.SetActiveRecursively(false);
            CharFeverEffectBurn.SetActiveRecursively(false);
            m_bStartFever = false;
        }
    }

    /// <summary>
    /// Same as SetFeverMode except FeverEffect is not touched and m_bOverAttack is the flag set.
    /// </summary>
    public void SetOverAttackMode(bool Result)
    {
        if (Result)
        {
            CharFeverMode(true);
            SoundManager.instance.PlaySound("Fever_Start", true);
            CharFeverEffectBurn.SetActiveRecursively(true);
            m_bOverAttack = true;
        }
        else
        {
            SoundManager.instance.StopSound("Fever_Start");
            CharAniIdle();
            CharFeverEffectBurn.SetActiveRecursively(false);
            m_bOverAttack = false;
        }
    }


    public void SetHeal(int nHeal)
    {
        SetBarValue(false, nHeal);
    }

    /// <summary>
    /// Takes damage when isAttack is true, otherwise heals by the same amount; the label's starting
    /// value is the health before this change.
    /// </summary>
    private void SetBarValue(bool isAttack, int damage)
    {
        mHPDamage.ResetDamage();

        // The shown value is reset to the current health, so a count still running from an earlier
        // change jumps to its end before this one starts.
        m_bPreHealth = m_fCurrentHealth;

        if (isAttack)
        {
            m_fCurrentHealth -= damage;
            // Health clamps at 0 on damage and at m_fMaxHealth on healing.
            if (m_fCurrentHealth <= 0f)
            {
                m_fCurrentHealth = 0f;
            }
        }
        else
        {
            SoundManager.instance.PlaySound("HpRecup", false);

            HealthAni.gameObject.SetActiveRecursively(true);
            HealthAni.Play();

            if (m_fCurrentHealth < m_fMaxHealth)
            {
                m_bCrossShow = true;
                float xpos = GageBar.gameObject.transform.position.x + MaxGageScale;
            }

            m_fCurrentHealth += damage;
            if (m_fCurrentHealth >= m_fMaxHealth)
            {
                m_fCurrentHealth = m_fMaxHealth;
            }
        }

        // The difference is cast to int before dividing by 20, so a change of 20 or more takes
        // about 20 frames. A smaller change gives 0 and the step becomes the raw amount: 10 damage
        // from 700 gives step 10, and BarAnimation, finding a positive step already past the
        // target, snaps to 690 on its first frame.
        m_nPlusNum = (int)(m_fCurrentHealth - m_bPreHealth) / 20;


        if (m_nPlusNum == 0)
        {
            m_nPlusNum = damage;
        }

        m_fMovePoint = 0f;
        // Example: 700 of 1000 health with the default MaxGageScale gives a bar scale of 0.7 ×
        // 655.2 ≈ 458.6, reached by iTween over one second.
        float GageScale = (m_fCurrentHealth / m_fMaxHealth) * MaxGageScale;
        m_fMovePoint = GageScale - GageBar.transform.localScale.x;
        iTween.ScaleTo(GageBar.gameObject, new Vector3(GageScale, GageBar.gameObject.transform.localScale.y, 1f), 1f);

        // If health was already 0 or below before this change, the label is written here directly,
        // since after a further hit both values stay at 0 and BarAnimation has nothing to count.
        if (m_bPreHealth <= 0f)
        {
            HealthText.text = GameManager.instance.GetNumToString((int)m_bPreHealth) + " / " + GameManager.instance.GetNumToString((int)m_fMaxHealth); ;
            HealthTextBG.text = HealthText.text;
        }

    }

    public void CrossEnd()
    {

    }

    /// <summary>
    /// Damage applied outside an enemy hit: tints the character, shakes the area, shows the damage
    /// number and lowers the bar, but ends with EndMove2, so it does not add to nHitCount or end
    /// the enemy turn.
    /// </summary>
    public void DecHP(int Damage, string sAtt)
    {
        PlayerChar.StartTween();
        float fNum = 5f;

        // The start position is saved so EndMove2 can put the area back exactly after the random
        // path.
        mMyObjectPos = gameObject.transform.position;

        // Six random points within 5 units of the start, each in a set quadrant (up-left,
        // up-right, down-left, up-right, down-right, up-left), make a short jitter that iTween
        // runs in 0.3 s.
        Vector3[] vPath = new Vector3[6];

        float xNum = 0f;
        float yNum = 0f;
        xNum = Random.Range(mMyObjectPos.x - fNum, mMyObjectPos.x);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[0] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fNum);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[1] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x - fNum, mMyObjectPos.x);
        yNum = Random.Range(mMyObjectPos.y - fNum, mMyObjectPos.y);
        vPath[2] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fNum);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[3] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fNum);
        yNum = Random.Range(mMyObjectPos.y - fNum, mMyObjectPos.y);
        vPath[4] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x - fNum, mMyObjectPos.x);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[5] = new Vector3(xNum, yNum, mMyObjectPos.z);

        iTween.MoveTo(gameObject, iTween.Hash("path", vPath, "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype",
            iTween.LoopType.none, "oncomplete", "EndMove2", "oncompletetarget", gameObject));

        
        mHPDamage.Start_BounceAniPlayerDamage(Damage, sAtt);
        SetBarValue(true, Damage);
    }

    /// <summary>
    /// Receives the attacker's attribute and damage as one comma-separated string, e.g. " X,120 "
    /// trims and splits into "X" and 120; the damage part must parse as an int or int.Parse throws.
    /// Damage first goes to the dungeon's reflect check, then the hit is counted, the area shaken,
    /// the number shown, the bar lowered and the damage clip played.
    /// </summary>
    private void Hit(object val)
    {
        m_bHitProcessEnd = true;
        PlayerChar.StartTween();
        VoiceManager.instance.PlaySound("voice002");

        string sVal = (string)val;
        string [] temp = sVal.Trim().Split(',');
        string sAtt = temp[0];
        int nDamage = int.Parse(temp[1]);

        mg_dungeon.instance.CheckReflectDamage(nDamage);

        
        

        // Counted before the shake starts so EndMove, which runs when the 0.3 s path completes,
        // sees this hit.
        nHitCount++;
        float fNum = 5f;

        mMyObjectPos = gameObject.transform.position;

        Vector3[] vPath = new Vector3[6];

        float xNum = 0f;
        float yNum = 0f;
        xNum = Random.Range(mMyObjectPos.x - fNum, mMyObjectPos.x);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[0] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fNum);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[1] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x - fNum, mMyObjectPos.x);
        yNum = Random.Range(mMyObjectPos.y - fNum, mMyObjectPos.y);
        vPath[2] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fNum);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[3] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fNum);
        yNum = Random.Range(mMyObjectPos.y - fNum, mMyObjectPos.y);
        vPath[4] = new Vector3(xNum, yNum, mMyObjectPos.z);

        xNum = Random.Range(mMyObjectPos.x - fNum, mMyObjectPos.x);
        yNum = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fNum);
        vPath[5] = new Vector3(xNum, yNum, mMyObjectPos.z);

        iTween.MoveTo(gameObject, iTween.Hash("path", vPath, "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype", 
            iTween.LoopType.none, "oncomplete", "EndMove", "oncompletetarget", gameObject));
        mHPDamage.Start_BounceAniPlayerDamage(nDamage, sAtt);
        SetBarValue(true, nDamage);

        PlayerChar.animation.Stop();
        PlayerChar.animation.Play("Damege_Animation");

        m_bHitProcessEnd = false;
    }

    /// <summary>
    /// Restores the saved position and, once the hits of this turn reach the dungeon's enemy attack
    /// count, resets the counter and ends the enemy turn; with fewer hits the turn continues.
    /// </summary>
    private void EndMove()
    {
        PlayerChar.StopTween();
        gameObject.transform.position = mMyObjectPos;

        
        if (mg_dungeon.instance.GetEnemyAttackCount() <= nHitCount)
        {
            nHitCount = 0;
            mg_dungeon.instance.EndEnemyTurn();
        }
    }

    private void EndMove2()
    {
        PlayerChar.StopTween();
        gameObject.transform.position = mMyObjectPos;
    }

    /// <summary>
    /// Expects an int boxed as object; any other type throws on the cast.
    /// </summary>
    private void SetHealAni(object val)
    {
        int nDamage = (int)val;

        mHPDamage.Start_BounceAniPlayerHeal(nDamage);
        
    }

    public void SetHealOnecText(int nVal)
    {
        mHPDamage.Start_BounceOnecAniPlayerHeal(nVal);
    }

    public void ShowBBangTuigiAni(int damage)
    {
        mHPDamage.Start_BounceAniPlayerHeal(damage);
    }

    public void HideText()
    {
        mHPDamage.HideHealText();
    }

    /// <summary>
    /// Same steps as SetFeverMode(false).
    /// </summary>
    public void ResetFeverMode()
    {
        SoundManager.instance.StopSound("Fever_Start");
        CharAniIdle();
        FeverEffect.SetActiveRecursively(false);
        CharFeverEffectBurn.SetActiveRecursively(false);
        m_bStartFever = false;
    }

    public void CharAniIdle()
    {
        PlayerChar.animation.Stop();
        PlayerChar.animation.Play("Idle_Animation");
    }

    public void CharAniAttack()
    {
        PlayerChar.animation.Stop();
        PlayerChar.animation.Play("Attack_Animation");
    }

    /// <summary>
    /// All three characters use the same offset of +30 x and +150 y from MainCharPos; any other
    /// character number returns the zero vector.
    /// </summary>
    public Vector3 GetPlayerPos()
    {
        Vector3 vPos = new Vector3(0f, 0f, 0f);

        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 30, MainCharPos.transform.position.y + 150, MainCharPos.transform.position.z);
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            vPos = new Vector3(MainCharPos.transform.position.x+30, MainCharPos.transform.position.y+150, MainCharPos.transform.position.z );
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 30, MainCharPos.transform.position.y + 150, MainCharPos.transform.position.z);
        }

        return vPos;
    }

    /// <summary>
    /// Unlike GetPlayerPos, the offset differs per character: (140, 165), (140, 160) and (120,
    /// 160); other numbers return zero.
    /// </summary>
    public Vector3 GetAttackPlayerPos()
    {
        Vector3 vPos = new Vector3(0f, 0f, 0f);

        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 140, MainCharPos.transform.position.y + 165, MainCharPos.transform.position.z);
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 140, MainCharPos.transform.position.y + 160, MainCharPos.transform.position.z);
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            vPos = new Vector3(MainCharPos.transform.position.x + 120, MainCharPos.transform.position.y + 160, MainCharPos.transform.position.z);
        }

        return vPos;
    }

    /// <summary>
    /// In PvP mode the info label reads like "[LV12] " followed by the nickname. The chosen
    /// character's scene object, found by name, is reparented under this area, placed at local
    /// (-330, 144, 400) with unit scale, and its MainCharControl becomes PlayerChar, which the
    /// animation and hit methods use afterwards. The named object must exist in the scene.
    /// </summary>
    public void SetMainChar()
    {
        if (GameManager.instance.m_bPVPMode)
        {
            PlayerPvPArea.SetActiveRecursively(true);
            
            m_txtPlayerInfo.text = "[LV" + CMData.instance.mPlayerInfo.m_nLV.ToString() + "] " + CMData.instance.mPlayerInfo.m_sNickName;
            m_txtPlayerInfoBG.text = m_txtPlayerInfo.text;
        }

        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            GameObject mMiniFiber = GameObject.Find("game_mini_set");
            mMiniFiber.transform.parent = gameObject.transform;
            
            mMiniFiber.transform.localPosition = new Vector3(-330f, 144f, 400f);
            mMiniFiber.transform.localScale = new Vector3(1f, 1f, 1f);

            PlayerChar = mMiniFiber.GetComponentInChildren<MainCharControl>();           
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            GameObject mMiniFiber = GameObject.Find("game_kai_set");
            mMiniFiber.transform.parent = gameObject.transform;

            mMiniFiber.transform.localPosition = new Vector3(-330f, 144f, 400f);
            mMiniFiber.transform.localScale = new Vector3(1f, 1f, 1f);

            PlayerChar = mMiniFiber.GetComponentInChildren<MainCharControl>();            
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            GameObject mMiniFiber = GameObject.Find("game_aria_set");
            mMiniFiber.transform.parent = gameObject.transform;

            mMiniFiber.transform.localPosition = new Vector3(-330f, 144f, 400f);
            mMiniFiber.transform.localScale = new Vector3(1f, 1f, 1f);

            PlayerChar = mMiniFiber.GetComponentInChildren<MainCharControl>();            
        }

        CharAniIdle();
    }

    /// <summary>
    /// Only the true case does anything; callers switch back with CharAniIdle.
    /// </summary>
    private void CharFeverMode(bool result)
    {
        if (result)
        {
            PlayerChar.animation.Stop();
            PlayerChar.animation.Play("Fiber_idle_Animation");
        }
    }
}
