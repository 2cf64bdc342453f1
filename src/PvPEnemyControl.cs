/*
 * Drives the enemy panel in a PvP battle: SetPvPEnemy loads the opponent from PVPEnemyManager and
 * fills the name, portrait, deck thumbnails, HP text and gauge. Hit unboxes a damage amount, tints
 * the area and calls SetDamage, which shakes the object along a random path and hands the damage
 * to SetBarValue. SetBarValue lowers the stored HP, scales the gauge with iTween and sets a
 * per-frame step that BarAnimation uses from Update to count the HP label down. When the shake
 * ends, EndMove2 restores the position, and DieCheck schedules the PvP result once HP is zero.
 * SetEnemyPos must run before any hit, since the shake and its reset use the stored position.
 */
using UnityEngine;

public class PvPEnemyControl : MonoBehaviour {

    public UISprite CharImg1;
    public UISprite CharImg2;
    public UISprite CharImg3;
    public UISprite CharImg4;
    public UISprite CharImg5;
    public UISprite GageBarBG;
    public UISlicedSprite GageBar;//체력바

    private float m_fGageSize;//체력바크기 비율
    private bool m_bStartShow;

    /// <summary>
    /// SetPvPEnemy repositions entries 0 through 5, so the array needs at least six sprites;
    /// ClearDebuffList hides every entry.
    /// </summary>
    public UISprite[] m_EnemyDebuffSprList;//전용스킬 약화 리스트들 
    public GameObject BuffListOBJ;
    private long m_nDamage;
    private bool m_bStartDamageAni;
    private float m_fDamageEndTime;
    private float m_fDamageEndTimeLimit = 1.0f;
    private Vector3 CurrentPos; //쉐이크효과 위치값

    private float m_fTickEndTime;
    private float m_fTickEndTimeLimit = 0.1f;

    [HideInInspector]
    public cPVPEnemyPlayer m_classEnemy;

    [HideInInspector]
    public int m_nCurrentEnemyHP;

    public GameObject PVPEnemyChar;
    public UISprite PVPEnemyCharSpr;

    public GameObject EnemyArea;

    public UILabel Text_EnemyHP;
    public UILabel Text_EnemyHPBG;
    public GameObject mTargetBar; //터치시, 선택됨을 표시하는 빨간색 테두리

    public UILabel m_txtEnemyInfo;   //적정보 == 레벨. (+ ) 닉네임.
    public UILabel m_txtEnemyInfoBG; //외곽선용

    /// <summary>
    /// Home position for the shake; stays Vector3.zero until SetEnemyPos is called.
    /// </summary>
    private Vector3 mMyObjectPos;  //내위치 값

    /// <summary>
    /// HP units added to m_fPreHealth each frame by BarAnimation; negative while counting down.
    /// </summary>
    private int m_nPlusNum;
    /// <summary>
    /// HP value currently shown in the label; trails m_nCurrentEnemyHP until BarAnimation catches
    /// up.
    /// </summary>
    private float m_fPreHealth;
    private float m_fMovePoint;

    public GameObject EnemyAttackTarget; //적객체 공격당함 부분..

    public TweenColor TweenEnemyArea;
    /// <summary>
    /// Gauge x scale at full health; the gauge width is the HP ratio times this value.
    /// </summary>
    public float MaxGageScale = 502.0f;

    [HideInInspector]
    public bool m_bDie;

    public battle_EffectText mPowerTextAni; //대미지 표시 애니메이션 프리팹

    public System.Collections.Generic.List<BuffDebuffClass> m_EnemyDebuffList = new System.Collections.Generic.List<BuffDebuffClass>();
    
    void Awake()
    {
        m_EnemyDebuffList.Clear();
        // Thumbnails start hidden; SetPvPEnemy shows only the slots whose deck thumbnail name is
        // non-empty.
        CharImg1.gameObject.SetActiveRecursively(false);
        CharImg2.gameObject.SetActiveRecursively(false);
        CharImg3.gameObject.SetActiveRecursively(false);
        CharImg4.gameObject.SetActiveRecursively(false);
        CharImg5.gameObject.SetActiveRecursively(false);

        // Resets the hit tint to white and stops it; Hit re-enables the tween and EndMove2 resets
        // it the same way.
        TweenEnemyArea.color = new Color(1, 1, 1, 1);
        TweenEnemyArea.enabled = false;
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // While the damage flag is set, hides the gauge once its x scale is 0.07 or less and
        // clears the flag after m_fDamageEndTimeLimit seconds of accumulated frame time.
        if (m_bStartDamageAni)
        {
            m_fDamageEndTime += Time.deltaTime;

            if (GageBar.gameObject.active == true)
            {
                if (GageBar.gameObject.transform.localScale.x <= 0.07f)
                {
                    GageBar.gameObject.SetActiveRecursively(false);
                }
            }

            if (m_fDamageEndTime >= m_fDamageEndTimeLimit)
            {
                m_fDamageEndTime = 0.0f;
                m_bStartDamageAni = false;
            }
        }

        // Runs every frame regardless of the flag, so the HP label keeps counting toward the
        // current value.
        BarAnimation();
	}

    public void ClearDebuffList()
    {
        for (int i = 0; i < m_EnemyDebuffSprList.Length; i++)
        {
            m_EnemyDebuffSprList[i].gameObject.SetActiveRecursively(false);
        }
    }

    public void SettingDebuffList(string sType, int nIndex) //약화 스프라이트 찾음
    {
        // nIndex must be a valid index into m_EnemyDebuffSprList; the slot is shown before its
        // sprite is chosen, so an unlisted type shows whatever sprite the slot already had.
        m_EnemyDebuffSprList[nIndex].gameObject.SetActiveRecursively(true);
        // AT02 and AT10 share the AT02 sprite.
        if (sType == "AT02" || sType == "AT10")
        {
            m_EnemyDebuffSprList[nIndex].spriteName = "AT02";
        }
        else if (sType == "AC03")
        {
            m_EnemyDebuffSprList[nIndex].spriteName = "AC03";
        }
        else if (sType == "AC05")
        {
            m_EnemyDebuffSprList[nIndex].spriteName = "AC05";
        }
    }

    public void SetPvPEnemy() //pvp 적객체 초기화. 
    {
        //적 스트럭션 불러옴.
        m_classEnemy = PVPEnemyManager.instance.GetPVPEnemy();
        // The label reads like "[LV12] name"; the BG label gets the same text for the outline.
        m_txtEnemyInfo.text = "[LV" + m_classEnemy.m_nLevel.ToString() + "] " + m_classEnemy.m_sNickName;
        m_txtEnemyInfoBG.text = m_txtEnemyInfo.text;

        // The number is appended after a literal "cha_0", so 3 gives "cha_03" and 12 gives
        // "cha_012".
        PVPEnemyCharSpr.spriteName = "cha_0" + m_classEnemy.m_nMainCharNB.ToString();
        PVPEnemyCharSpr.MakePixelPerfect();
        

        // HP is reset to full on every call.
        m_nCurrentEnemyHP = m_classEnemy.m_nTotalHealth;
        Debug.Log(m_nCurrentEnemyHP + " = " + m_classEnemy.m_nTotalHealth);
        // Each of the five slots is shown only when its thumbnail name is non-empty, using the
        // "_thm" sprite from the thumbnail atlas.
        if (m_classEnemy.m_sDeck1Thum.Length > 0)
        {
            CharImg1.gameObject.SetActiveRecursively(true);
            CharImg1.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
            CharImg1.spriteName = m_classEnemy.m_sDeck1Thum + "_thm";
            CharImg1.MakePixelPerfect();
        }
        
        if (m_classEnemy.m_sDeck2Thum.Length > 0)
        {
            CharImg2.gameObject.SetActiveRecursively(true);
            CharImg2.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
            CharImg2.spriteName = m_classEnemy.m_sDeck2Thum + "_thm";
            CharImg2.MakePixelPerfect();
        }
        
        if (m_classEnemy.m_sDeck3Thum.Length > 0)
        {
            CharImg3.gameObject.SetActiveRecursively(true);
            CharImg3.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
            CharImg3.spriteName = m_classEnemy.m_sDeck3Thum + "_thm";
            CharImg3.MakePixelPerfect();
        }
        
        if (m_classEnemy.m_sDeck4Thum.Length > 0)
        {
            CharImg4.gameObject.SetActiveRecursively(true);
            CharImg4.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
            CharImg4.spriteName = m_classEnemy.m_sDeck4Thum + "_thm";
            CharImg4.MakePixelPerfect();
        }
        
        if (m_classEnemy.m_sDeck5Thum.Length > 0)
        {
            CharImg5.gameObject.SetActiveRecursively(true);
            CharImg5.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas");
            CharImg5.spriteName = m_classEnemy.m_sDeck5Thum + "_thm";
            CharImg5.MakePixelPerfect();
        }

        BoxCollider box = base.gameObject.collider as BoxCollider;

        //약화 리스트 위치 재조정
        m_EnemyDebuffSprList[0].transform.position = new Vector3(m_EnemyDebuffSprList[0].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 90.0f, m_EnemyDebuffSprList[0].transform.position.z);
        // Slots 0 and 1 drop 90 units from wherever they are now, so every call to this method
        // lowers them again.
        m_EnemyDebuffSprList[1].transform.position = new Vector3(m_EnemyDebuffSprList[1].transform.position.x, m_EnemyDebuffSprList[1].transform.position.y - 90.0f, m_EnemyDebuffSprList[1].transform.position.z);

        // Slots 2 to 5 take their y from slot 0 after its move, 44 and 88 units lower, so slot 0
        // must be moved first.
        m_EnemyDebuffSprList[2].transform.position = new Vector3(m_EnemyDebuffSprList[2].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 44.0f, m_EnemyDebuffSprList[2].transform.position.z);
        m_EnemyDebuffSprList[3].transform.position = new Vector3(m_EnemyDebuffSprList[3].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 44.0f, m_EnemyDebuffSprList[3].transform.position.z);

        m_EnemyDebuffSprList[4].transform.position = new Vector3(m_EnemyDebuffSprList[4].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 88.0f, m_EnemyDebuffSprList[4].transform.position.z);
        m_EnemyDebuffSprList[5].transform.position = new Vector3(m_EnemyDebuffSprList[5].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 88.0f, m_EnemyDebuffSprList[5].transform.position.z);

        BuffListOBJ.transform.localPosition = new Vector3(37.0f, 13.0f, 0.0f);
        ClearDebuffList();

        Text_EnemyHP.text = GameManager.instance.GetNumToString(m_nCurrentEnemyHP) + " / " + GameManager.instance.GetNumToString(m_classEnemy.m_nTotalHealth);
        Text_EnemyHPBG.text = Text_EnemyHP.text;
        // At setup the HP equals the total, so the gauge width is MaxGageScale, 502 by default.
        GageBar.transform.localScale = new Vector3(((float)m_nCurrentEnemyHP / (float)m_classEnemy.m_nTotalHealth) * MaxGageScale, GageBar.transform.localScale.y, 1.0f);
    }

    public void SetDamage(long nDamage)
    {
        // Each of the six shake points lies within 5 units of the home position, with quadrants
        // alternating so the object jitters back and forth.
        float fRandValue = 5.0f;
        Vector3[] path = new Vector3[6];

        float fRandX, fRandY;
        fRandX = Random.Range(mMyObjectPos.x - fRandValue, mMyObjectPos.x);
        fRandY = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fRandValue);
        path[0] = new Vector3(fRandX, fRandY, mMyObjectPos.z);

        fRandX = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fRandValue);
        fRandY = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fRandValue);
        path[1] = new Vector3(fRandX, fRandY, mMyObjectPos.z);

        fRandX = Random.Range(mMyObjectPos.x - fRandValue, mMyObjectPos.x);
        fRandY = Random.Range(mMyObjectPos.y - fRandValue, mMyObjectPos.y);
        path[2] = new Vector3(fRandX, fRandY, mMyObjectPos.z);

        fRandX = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fRandValue);
        fRandY = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fRandValue);
        path[3] = new Vector3(fRandX, fRandY, mMyObjectPos.z);

        fRandX = Random.Range(mMyObjectPos.x, mMyObjectPos.x + fRandValue);
        fRandY = Random.Range(mMyObjectPos.y - fRandValue, mMyObjectPos.y);
        path[4] = new Vector3(fRandX, fRandY, mMyObjectPos.z);

        fRandX = Random.Range(mMyObjectPos.x - fRandValue, mMyObjectPos.x);
        fRandY = Random.Range(mMyObjectPos.y, mMyObjectPos.y + fRandValue);
        path[5] = new Vector3(fRandX, fRandY, mMyObjectPos.z);

        // A 0.3-second linear run through the points; iTween calls EndMove2 on this object at the
        // end, which is where death is checked.
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "EndMove2", "oncompletetarget", gameObject));

        // HP and gauge update right away, before the shake finishes.
        SetBarValue(nDamage);
    }

    private void EndMove2()
    {
        // Snaps back to the exact home position, since the last random path point is not it.
        gameObject.transform.localPosition = mMyObjectPos;

        TweenEnemyArea.color = new Color(1, 1, 1, 1);
        TweenEnemyArea.enabled = false;

        DieCheck();
    }

    private void SetBarValue(long damage)
    {
        // Keeps the HP before the hit as the label's starting value for BarAnimation.
        m_fPreHealth = m_nCurrentEnemyHP;
        Debug.Log((int)damage + " : " + m_nCurrentEnemyHP);
        // Damage is cast to int before the subtraction, and HP is clamped at zero.
        m_nCurrentEnemyHP -= (int)damage;
        if (m_nCurrentEnemyHP <= 0)
        {
            m_nCurrentEnemyHP = 0;
        }
        Debug.Log(damage + " : " + m_nCurrentEnemyHP);
        // The cast applies to the float difference, then integer division by 20 gives the step:
        // 1000 HP minus 300 damage gives -300 / 20 = -15 per frame, so the label reaches 700 in 20
        // frames.
        m_nPlusNum = (int)(m_nCurrentEnemyHP - m_fPreHealth) / 20;
        
        // When the difference is under 20 in size the step is 0 and is replaced by the positive
        // damage: with 1000 HP and 10 damage the step is +10, BarAnimation overshoots to 1010, and
        // its positive-step check snaps the label to 990 in one frame. Zero damage leaves both
        // values equal, so nothing animates.
        if (m_nPlusNum == 0)
        {
            m_nPlusNum = (int)damage;
        }
        
        m_fMovePoint = 0.0f;
        Debug.Log(((float)m_nCurrentEnemyHP / (float)m_classEnemy.m_nTotalHealth).ToString());
        // Target gauge width; for 700 of 1000 HP it is 0.7 * 502 = 351.4, reached by iTween over 1
        // second.
        float nFPercentValue = ((float)m_nCurrentEnemyHP / (float)m_classEnemy.m_nTotalHealth) * MaxGageScale;
        m_fMovePoint = nFPercentValue - GageBar.transform.localScale.x;
        iTween.ScaleTo(GageBar.gameObject, new Vector3(nFPercentValue, GageBar.gameObject.transform.localScale.y, 1.0f), 1.0f);

        // When HP was already zero before the hit, the shown and current values are both zero and
        // BarAnimation makes no change, so the label is written here.
        if (m_fPreHealth <= 0)//맨처음값설정시
        {
            Text_EnemyHP.text = GameManager.instance.GetNumToString((int)m_fPreHealth) + " / " + GameManager.instance.GetNumToString(m_classEnemy.m_nTotalHealth);
            Text_EnemyHPBG.text = Text_EnemyHP.text;
        }
        
    }

    public void DieCheck()
    {
        if (m_nCurrentEnemyHP <= 0)
        {
            SetDie(false);
        }
    }

    /// <summary>
    /// bLoad is not read; the result is reported one second later through Invoke.
    /// </summary>
    public void SetDie(bool bLoad)
    {
        ClearDebuffList();
        this.Invoke("SetResult", 1.0f);
    }
    public void SetResult()
    {
        mg_dungeon.instance.ResultPVP(true);
    }

    public void Hit(object val)
    {
        // val must hold a boxed int; unboxing a boxed long or any other type throws
        // InvalidCastException.
        m_nDamage = (int)val;
        Debug.Log("Hit!!!!!!!!!!!!!!!!!!" + m_nDamage);
        // Enables the tint tween, which EndMove2 turns off and resets to white.
        TweenEnemyArea.enabled = true;
        PVPEnemyChar.animation.Play("Damege_Animation");
        SetDamage(m_nDamage);
    }

    public void SetAttack()
    {
        PVPEnemyChar.animation.Play("Attack_Animation");
    }

    void BarAnimation()
    {
        // Steps the shown HP by m_nPlusNum once per frame, so the count-down speed depends on
        // frame rate; an overshoot in either direction is clamped to the current HP.
        if ((int)m_fPreHealth != m_nCurrentEnemyHP)
        {
            m_fPreHealth += m_nPlusNum;
            if (m_nPlusNum > 0)
            {
                if ((int)m_fPreHealth >= m_nCurrentEnemyHP)
                {
                    m_fPreHealth = m_nCurrentEnemyHP;
                }
            }
            else
            {
                if ((int)m_fPreHealth <= m_nCurrentEnemyHP)
                {
                    m_fPreHealth = m_nCurrentEnemyHP;
                }
            }
            Text_EnemyHP.text = GameManager.instance.GetNumToString((int)m_fPreHealth) + " / " + GameManager.instance.GetNumToString(m_classEnemy.m_nTotalHealth);
            Text_EnemyHPBG.text = Text_EnemyHP.text;
        }
    }
    public void PlayDebuffAni(int mPower, string sAtt)
    {
        battle_EffectText mNewText;
        // Each call spawns its own text object, destroyed after 1.5 seconds.
        mNewText = (battle_EffectText)Instantiate(mPowerTextAni); //등장 애니메이션 오브젝트 생성

        // Placed at the gauge background position, 100 units lower in z.
        mNewText.transform.position = new Vector3(this.GageBarBG.transform.position.x, this.GageBarBG.transform.position.y, this.GageBarBG.transform.position.z - 100); //위치 재조정
        mNewText.Start_RandomMoveInFadeOutAni(mPower, sAtt); //데미지 & 속성타입 리포트
        Destroy(mNewText.gameObject, 1.5f); //객체 삭제
    }

    public void SetEnemyPos()
    {
        // Must be called once the object is in place and before SetDamage, because the shake path
        // and EndMove2 use this value.
        mMyObjectPos = gameObject.transform.localPosition;
    }
}
