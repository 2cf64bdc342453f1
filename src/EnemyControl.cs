/*
 * Manages one enemy's on-screen presence in battle. SetSize stores the HeroClass, lays out the
 * sprite and its attached UI (HP bar, turn labels, attribute icon, debuff slots, entry effect,
 * coin), and starts a fade-in plus a one-second timer that Update uses to call AniEnd, which
 * reveals the UI. Hit chooses a damage animation from mg_dungeon's skill grade and calls
 * SetDamage. SetDamage tweens the bar to the HP already stored on m_classEnemy and invokes
 * CheckGageTime after m_fDamageEndTimeLimit. CheckGageTime runs DieCheck, which performs the death
 * sequence once: SetDie, item drop, and EnemyManager's die count.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyControl : MonoBehaviour {

    public UISprite CharImg;
    public UISlicedSprite GageBarBG;
    public UISlicedSprite GageBar;
    /// <summary>
    /// True while Update raises CharImg.alpha by 2 per second, so a fade from 0 to 1 takes about
    /// half a second. SetSize sets it for enemies that still have HP.
    /// </summary>
    bool mCharFaidInAni = false;
    Vector3 mMyObjectPos = Vector3.zero;
    private float GageBarBGHeight = 18f;	//GageBar BG 높이
    private float GageBarHeight = 5f;		//GageBar 높이
    /// <summary>
    /// Full-HP width of GageBar, set in SetSize to 80% of the sprite width minus 12. The load path
    /// and SetDamage scale the bar against this value.
    /// </summary>
    private float m_fGageSize;				//GageBar 길이

    /// <summary>
    /// SetSize adds this offset to place the turn label; the number label sits a further 50 to the
    /// right.
    /// </summary>
    Vector2 TurnPosTerm = new Vector2(0f, 10f) ;	//턴 표시 간격

    public UILabel scr_turnTextMesh ;
    public UILabel scr_turnTextNumMesh;

    public UILabel scr_turnTextMeshBG ;
    public UILabel scr_turnTextNumMeshBG;

    bool m_bStartShow = false;

    /// <summary>
    /// Sprite position captured in SetSize before MakePixelPerfect and the repositioning move it.
    /// </summary>
    Vector3 m_vBackPos = Vector3.zero;

    /// <summary>
    /// Set by SetDie(false); Update then lowers alpha by 1 per second and deactivates the sprite
    /// object at 0.
    /// </summary>
    bool m_bDieAniStart = false;

    bool mCharFaidOutAni = false;

    public GameObject MagicIn;			//몬스터 등장 이팩트
    /// <summary>
    /// Accumulates frame time while m_bBarShow is set; at 1 second Update calls AniEnd and resets
    /// both fields.
    /// </summary>
    float m_fBarShoTime = 0f;			//몬스터 체력바 출력 대기 시간
    bool m_bBarShow = false;			//몬스터 체력바 출력 유무

    bool m_bDamageAni=false;			//대미지 이팩트

    public tk2dAnimatedSprite CoinAni;	//동전 에니메이션


    public GameObject TargetOBJ;		//선택대상 표시
    public UISprite[] m_EnemyDebuffSprList;	//디버프 리스트
    public GameObject BuffListOBJ;
    public List<BuffDebuffClass> m_EnemyDebuffList = new List<BuffDebuffClass>();	//적 디버프(도트뎀) 리스트

    public GameObject DebuffAni;			//디버프 걸릴때 표시 에니메이션
    bool m_bPlayDebuffAni = false;			//디버프 걸림 에니메이션 시작 유무

    /// <summary>
    /// Last value passed to Hit, forwarded to SetDamage.
    /// </summary>
    long m_nDamage = 0;
    /// <summary>
    /// Parsed from the GameObject name in SetDamage, so the enemy object must be named with an
    /// integer or int.Parse throws.
    /// </summary>
    int m_nEnemyIndex = -1;

    /// <summary>
    /// Open from SetDamage until m_fDamageEndTime reaches m_fDamageEndTimeLimit. During that window
    /// Update hides GageBar once its width is 0.07 or less.
    /// </summary>
    bool m_bStartDamageAni = false;
    float m_fDamageEndTime = 0f;
    /// <summary>
    /// Also used as the Invoke delay for CheckGageTime, so the death check runs when the damage
    /// window closes.
    /// </summary>
    float m_fDamageEndTimeLimit = 1f;
    public RuneBoxControl RuneOBJ;
    /// <summary>
    /// Both targets are overwritten in Awake by tag lookups. RuneTarget is the destination passed
    /// to every PlayerRuneDrop call.
    /// </summary>
    public GameObject GoldTarget;	//골드 아이템 타겟
    public GameObject RuneTarget;	//룬 아이템 타겟


    /// <summary>
    /// Set by Hit. Update clears it and calls EndMove once CharAni's animation stops playing.
    /// </summary>
    bool isShake = false;
    Vector3 CurrentPos = Vector3.zero;
    float ShakeAreaX = 25f;
    float ShakeAreaY = 8f;
    float m_fShakeEndTime = 0f;
    float m_fShakeEndTimeLimit = 1f;
    float m_fTickEndTime = 0f;
    float m_fTickEndTimeLimit = 0.1f;
    
    public GameObject CharAni;		//공격 에니메이션
    public battle_EffectText mPowerTextAni ;			//도트뎀 표시
    public UISprite IconAttSpr;		//속성 아이콘

    [HideInInspector]
	public HeroClass m_classEnemy;

    /// <summary>
    /// Stored and returned by SetTurnInc and GetTurnInc; this class does not act on it.
    /// </summary>
    bool m_bTurnInc = false;

	// Use this for initialization
	void Awake () {

        // The hit-flash tween starts disabled. Hit enables it, and EndMove and SetDie turn it off
        // again.
        TweenColor scr_ch_color = CharImg.GetComponent("TweenColor") as TweenColor;
        scr_ch_color.enabled = false;
        
        // Default turn colours: red label, white number. TurnTextMeshSetting later drives the
        // number's colour tween.
        scr_turnTextMesh.color = new Color(1, 0, 0, 1f);
        scr_turnTextNumMesh.color = new Color(1, 1, 1, 1f);

        TweenColor scr_turn_color_num = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
        scr_turn_color_num.enabled = false;

        // The selection marker stays hidden until SetTarget(true).
        TargetOBJ.SetActiveRecursively(false);

        m_EnemyDebuffList.Clear();

        // FindWithTag returns null when no object has the tag. The drop code reads
        // RuneTarget.transform, so a "RuneSpr"-tagged object must exist before any drop.
        RuneTarget = GameObject.FindWithTag("RuneSpr");
        GoldTarget = GameObject.FindWithTag("MoneySpr");
	}

	void Start () {
    }

    void Update()
    {
        if(mCharFaidInAni == true)
        {
            // Fade-in at 2 alpha per second. At 60 fps each frame adds about 0.033, reaching 1 in
            // roughly 0.5 s, where it is clamped and the flag cleared.
            CharImg.alpha = CharImg.alpha + (Time.deltaTime * 2) ;
            if(CharImg.alpha >= 1.0f)
            {
                CharImg.alpha = 1.0f;
                mCharFaidInAni = false;
            }
        }
        if(m_bDieAniStart == true)
        {
            // Death fade at 1 alpha per second, so a fully opaque sprite disappears after about
            // one second and its object is deactivated.
            CharImg.alpha = CharImg.alpha - (Time.deltaTime);
            if(CharImg.alpha <= 0.0f)
            {
                CharImg.alpha = 0.0f;
                CharImg.gameObject.SetActiveRecursively(false);
                m_bDieAniStart = false;
            }
        }

        if (m_bBarShow == true)
        {
            // The bar reveal waits one second after SetSize, which leaves time for the half-second
            // fade-in to finish first.
            m_fBarShoTime += Time.deltaTime;

            if (m_fBarShoTime >= 1f)
            {
                AniEnd();

                m_fBarShoTime = 0f;
                m_bBarShow = false;
            }
        }

        if (m_bStartDamageAni == true)
        {
            m_fDamageEndTime += Time.deltaTime;

            if (GageBar.gameObject.active)
            {
                // SetDamage never tweens the bar to exactly 0, so a small threshold decides when
                // it counts as empty. For example, 0.1 HP of 1000 on a 148 gauge gives 0.0148,
                // which is below 0.07, so the bar is hidden.
                if (GageBar.gameObject.transform.localScale.x <= 0.07f)
                    GageBar.gameObject.SetActiveRecursively(false);
            }

            // This branch only closes the window. The death check runs separately through the
            // CheckGageTime Invoke.
            if (m_fDamageEndTime >= m_fDamageEndTimeLimit)
            {
                GameManager.instance.WriteLog("m_bStartDamageAni End!! name : " + gameObject.name);
                m_fDamageEndTime = 0f;
                m_bStartDamageAni = false;
            }
        }

        if (isShake == true)
        {
            // Polled every frame. The shake ends when the hit animation stops, and EndMove then
            // restores the sprite colour.
            if (CharAni.animation.isPlaying == false)
            {
                isShake = false;
                EndMove();
            }
        }

    }

    /// <summary>
    /// Hides every debuff icon slot; m_EnemyDebuffList is left untouched.
    /// </summary>
    public void ClearDebuffList()
    {
        GameManager.instance.WriteLog("ClearDebuffList Start name : " + gameObject.name);
        for (int i = 0; i < m_EnemyDebuffSprList.Length; i++)
        {
            m_EnemyDebuffSprList[i].gameObject.SetActiveRecursively(false);
        }
        GameManager.instance.WriteLog("ClearDebuffList End name : " + gameObject.name);
    }


	// Set Debuff Sprite 
	public void SettingDebuffList(string sType, int nIndex) {
		// nIndex must be a valid slot index. The slot is shown even when sType matches no branch,
		// in which case it keeps its previous spriteName.
		m_EnemyDebuffSprList[nIndex].gameObject.SetActiveRecursively(true);

		// CC기 /지속 뎀 구분 
		if (sType == "AT02" || sType == "AT10") {
			// These two types share one icon.
			m_EnemyDebuffSprList[nIndex].spriteName = "AT02";
		} else if (sType == "AC03") {
			m_EnemyDebuffSprList[nIndex].spriteName = "AC03";
		} else if (sType == "AC05") {
			m_EnemyDebuffSprList[nIndex].spriteName = "AC05";
		}
	}

    public void SetTarget(bool isResult)
    {
        Debug.Log(isResult);
        if (isResult == true)
        {
            // Places the marker above the sprite: half its height plus 30 above its centre, and 10
            // nearer on z. A sprite at y 0 with height 200 gives y 130.
            TargetOBJ.transform.localPosition = new Vector3(CharImg.transform.transform.localPosition.x, CharImg.transform.transform.localPosition.y + (CharImg.transform.localScale.y / 2) + 30, CharImg.transform.transform.localPosition.z - 10);
        }
        else
        {

        }

        // When false the marker is only hidden and keeps its last position.
        TargetOBJ.SetActiveRecursively(isResult);
    }
    
    public void PlayDebuffAni(int mPower, string sAtt)
    {
        // Spawns a floating text copy at the enemy's world position, starts its animation with the
        // value and attribute, and destroys it after 1.5 s.
        battle_EffectText atg_Clone = (battle_EffectText)Instantiate(mPowerTextAni);
        atg_Clone.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        atg_Clone.Start_RandomMoveInFadeOutAni(mPower, sAtt);
        Destroy(atg_Clone.gameObject, 1.5f);

        m_bPlayDebuffAni = true;
    }

    public void HideDotText() {
    }

    //몬스터 배치
    public void SetSize(HeroClass enemy,bool bLoad)
    {
        m_classEnemy = enemy;
        if (bLoad == false)
        {
            // A fresh spawn resets the attack countdown and sets HP to full. m_classEnemy is the
            // same object as enemy, so these writes land on the caller's HeroClass. With bLoad
            // true the saved values are kept.
            m_classEnemy.m_nEnemyCurrentATKTurn = enemy.m_nEnemyATKTurn;
            m_classEnemy.m_nCurrentEnemyHP = enemy.GetEnemyHP();
        }

        //속성별 게이지바 색상 변경
        if (enemy.m_sAtt == "F")
        {
            // The bar sprite follows the attribute code; an unmatched code keeps whatever sprite
            // the bar already had.
            GageBar.spriteName = "mongage_fire";
        }
        else if (enemy.m_sAtt == "W")
        {
            GageBar.spriteName = "mongage_water";
        }
        else if (enemy.m_sAtt == "T")
        {
            GageBar.spriteName = "mongage_tree";
        }
        else if (enemy.m_sAtt == "L")
        {
            GageBar.spriteName = "mongage_light";
        }
        else if (enemy.m_sAtt == "D")
        {
            GageBar.spriteName = "mongage_dark";
        }
        
        m_vBackPos = CharImg.transform.position;

        // Requires a BoxCollider on this GameObject; the cast yields null for any other collider
        // type.
        BoxCollider bc = gameObject.collider as BoxCollider;

        // After this call the sprite's localScale holds its pixel size. Everything below uses that
        // value as vSize, so this must come before the layout.
        CharImg.MakePixelPerfect();

        Vector2 vSize = new Vector2(CharImg.transform.localScale.x, CharImg.transform.localScale.y);

        // The object's origin is treated as the sprite's left edge. For a 200x150 sprite the
        // collider centre becomes (100,0,0) and its size 200x150.
        bc.center = new Vector3(vSize.x / 2, 0, 0);
        bc.size = new Vector3(vSize.x, vSize.y, transform.localScale.z);

        // Moves the sprite right by half its width and down by half its height plus 25. A 200x150
        // sprite at y 0 ends at (100,-100).
        CharImg.transform.localPosition = new Vector3(vSize.x / 2, CharImg.transform.localPosition.y - (vSize.y / 2) - 25, CharImg.transform.localPosition.z);

        float fHalf = CharImg.transform.localScale.x / 2;

        float fHeight = CharImg.transform.localScale.y / 2 + 30;

        if (m_classEnemy.m_sEnemySizeType == "T1")
        {
            // T1 places the turn labels 60 lower than the other size types. With origin y 0 and
            // height 150, T1 gives y 25 and the others give 85. The labels stay hidden until
            // AniEnd.
            scr_turnTextMesh.transform.position = new Vector3(transform.position.x + TurnPosTerm.x, transform.position.y
                                                     + CharImg.transform.localScale.y / 2 + TurnPosTerm.y - 60, scr_turnTextMesh.transform.position.z);
            scr_turnTextMesh.gameObject.SetActiveRecursively(false);

            scr_turnTextNumMesh.transform.position = new Vector3(transform.position.x + TurnPosTerm.x + 50f, transform.position.y
                                                     + CharImg.transform.localScale.y / 2 + TurnPosTerm.y - 60, scr_turnTextMesh.transform.position.z);
            scr_turnTextNumMesh.gameObject.SetActiveRecursively(false);
        }
        else
        {
            scr_turnTextMesh.transform.position = new Vector3(transform.position.x + TurnPosTerm.x, transform.position.y
                                                     + CharImg.transform.localScale.y / 2 + TurnPosTerm.y, scr_turnTextMesh.transform.position.z);
            scr_turnTextMesh.gameObject.SetActiveRecursively(false);

            scr_turnTextNumMesh.transform.position = new Vector3(transform.position.x + TurnPosTerm.x + 50f, transform.position.y
                                                     + CharImg.transform.localScale.y / 2 + TurnPosTerm.y, scr_turnTextMesh.transform.position.z);
            scr_turnTextNumMesh.gameObject.SetActiveRecursively(false);
        }


        // The shadow labels sit 1 right and 2 down from the labels they copy, so they must be
        // positioned after those labels.
        scr_turnTextMeshBG.transform.position = new Vector3(scr_turnTextMesh.transform.position.x + 1f, scr_turnTextMesh.transform.position.y - 2f, scr_turnTextMesh.transform.position.z);
        scr_turnTextMeshBG.gameObject.SetActiveRecursively(false);

        scr_turnTextNumMeshBG.transform.position = new Vector3(scr_turnTextNumMesh.transform.position.x + 1f, scr_turnTextNumMesh.transform.position.y - 2f , scr_turnTextNumMesh.transform.position.z);
        scr_turnTextNumMeshBG.gameObject.SetActiveRecursively(false);

		//디버프
        if (m_classEnemy.m_sEnemySizeType == "T4")
        {
        }
        else 
        {
            // For non-T4 sizes, slots 0 and 1 move down 90. Slots 2–3 go 44 below slot 0's new
            // height and slots 4–5 go 88 below it, forming three rows. The array needs at least
            // six slots; T4 leaves all slots where they are.
            m_EnemyDebuffSprList[0].transform.position = new Vector3(m_EnemyDebuffSprList[0].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 90f, m_EnemyDebuffSprList[0].transform.position.z);
            m_EnemyDebuffSprList[1].transform.position = new Vector3(m_EnemyDebuffSprList[1].transform.position.x, m_EnemyDebuffSprList[1].transform.position.y - 90f, m_EnemyDebuffSprList[1].transform.position.z);
            m_EnemyDebuffSprList[2].transform.position = new Vector3(m_EnemyDebuffSprList[2].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 44f, m_EnemyDebuffSprList[2].transform.position.z);
            m_EnemyDebuffSprList[3].transform.position = new Vector3(m_EnemyDebuffSprList[3].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 44f, m_EnemyDebuffSprList[3].transform.position.z);
            m_EnemyDebuffSprList[4].transform.position = new Vector3(m_EnemyDebuffSprList[4].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 88f, m_EnemyDebuffSprList[4].transform.position.z);
            m_EnemyDebuffSprList[5].transform.position = new Vector3(m_EnemyDebuffSprList[5].transform.position.x, m_EnemyDebuffSprList[0].transform.position.y - 88f, m_EnemyDebuffSprList[5].transform.position.z);
		}

        // The buff list is placed 30 right of and 40 above the turn label.
        BuffListOBJ.transform.position = new Vector3(scr_turnTextMesh.transform.position.x + 30, scr_turnTextMesh.transform.position.y + 40, BuffListOBJ.transform.position.z);

        ClearDebuffList();

        // An enemy with no HP left skips the fade-in and the bar timer, so Update never calls
        // AniEnd for it.
        if (enemy.m_nCurrentEnemyHP > 0)
        {
            m_bBarShow = true;

            mCharFaidInAni = true;

            CharImg.alpha = 0f;
        }

        if (m_classEnemy.m_sEnemySizeType == "T1")
        {
            // The entry effect's scale depends on size type; an unknown type keeps the previous
            // scale.
            MagicIn.transform.localScale = new Vector3(1700, 2000, 1);
        }
        else if (m_classEnemy.m_sEnemySizeType == "T2")
        {
            MagicIn.transform.localScale = new Vector3(1200, 1500, 1);
        }
        else if (m_classEnemy.m_sEnemySizeType == "T3")
        {
            MagicIn.transform.localScale = new Vector3(1000, 1200, 1);
        }
        else if (m_classEnemy.m_sEnemySizeType == "T4")
        {
            MagicIn.transform.localScale = new Vector3(700, 700, 1);
        }

        // A left margin of 10% centres a bar that is 80% of the sprite width. For width 200 the
        // bar starts at 20 and is 160 wide.
        float fStartPos_x = (vSize.x - (vSize.x * 0.8f)) / 2;

        GageBarBG.transform.position = new Vector3(transform.position.x + fStartPos_x, transform.position.y - (vSize.y / 2) - 20, GageBarBG.transform.position.z);
        GageBarBG.transform.localScale = new Vector3(vSize.x * 0.8f, GageBarBGHeight, 1);
        GageBarBG.gameObject.SetActiveRecursively(false);

        // The inner bar is 12 shorter than its background and starts 6 further right, leaving a
        // 6-unit border on each side. For width 200 this gives 148.
        m_fGageSize = (vSize.x * 0.8f) - 12f;

        GageBar.transform.position = new Vector3(transform.position.x + fStartPos_x + 6f, transform.position.y - (vSize.y / 2) - 20, GageBar.transform.position.z);
        GageBar.transform.localScale = new Vector3(m_fGageSize, GageBarHeight, 1);
        GageBar.gameObject.SetActiveRecursively(false);


        //속성 아이콘

        IconAttSpr.transform.position = new Vector3(GageBar.transform.position.x - 12f, GageBar.transform.position.y - 0.5f, GageBar.transform.position.z);
        // The attribute icon sits 12 left of the bar at a fixed 27x27 size.
        IconAttSpr.transform.localScale = new Vector3(27, 27, 1);

        if (enemy.m_sAtt == "F")
        {
            IconAttSpr.spriteName = "icon_fire";
        }
        else if (enemy.m_sAtt == "W")
        { 
            IconAttSpr.spriteName = "icon_water"; 
        }
        else if (enemy.m_sAtt == "T")
        {
            IconAttSpr.spriteName = "icon_tree"; 
        }
        else if (enemy.m_sAtt == "L")
        {
            IconAttSpr.spriteName = "icon_light"; 
        }
        else if (enemy.m_sAtt == "D")
        {
            IconAttSpr.spriteName = "icon_dark"; 
        }

        IconAttSpr.gameObject.SetActiveRecursively(false);

        if (bLoad == false)
        {
            // A fresh spawn puts the entry effect at the sprite's x and the bar's height, and
            // plays the appearance animation.
            MagicIn.transform.localPosition = new Vector3(CharImg.transform.transform.localPosition.x, GageBar.transform.position.y, CharImg.transform.transform.localPosition.z);
            CharAni.animation.Play("Enemy_dam_ani");
        }
        else
        {
            MagicIn.SetActiveRecursively(false);

            CharAni.animation.Stop();

            // A loaded enemy shows its saved HP ratio immediately. For example, 300 of 1200 HP on
            // a 148 gauge gives a width of 37.
            float GageLength = (float)enemy.m_nCurrentEnemyHP / (float)enemy.GetEnemyHP() * m_fGageSize;

            GageBar.transform.localScale = new Vector3(GageLength, GageBarHeight, 1);
        }

        // The coin animation sits at the sprite's top edge and stays hidden until SetDie.
        CoinAni.transform.localPosition = new Vector3(CharImg.transform.transform.localPosition.x, CharImg.transform.transform.localPosition.y + (CharImg.transform.localScale.y / 2), CharImg.transform.transform.localPosition.z);  
        CoinAni.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Reveals the bar, icon and turn labels, then refreshes the turn text. Update calls this one
    /// second after SetSize.
    /// </summary>
    public void AniEnd()
    {
        GageBarBG.gameObject.SetActiveRecursively(true);
        GageBar.gameObject.SetActiveRecursively(true);
        IconAttSpr.gameObject.SetActiveRecursively(true);
        scr_turnTextMesh.gameObject.SetActiveRecursively(true);
        scr_turnTextNumMesh.gameObject.SetActiveRecursively(true);
        scr_turnTextMeshBG.gameObject.SetActiveRecursively(true);
        scr_turnTextNumMeshBG.gameObject.SetActiveRecursively(true);

        TurnTextMeshSetting(m_classEnemy.m_nEnemyCurrentATKTurn);
    }

    void TurnTextMeshSetting(int turn)
    {
        // Turns 1 to 3 enable the number's colour tween, with a shorter duration the lower the
        // count (1 gives 0.2 s, 3 gives 1 s). A count of 0 stops the tween and sets red; any other
        // value stops it and sets white.
        if (turn == 1)
        {
            TweenColor scr_turn_color_num = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
            scr_turn_color_num.enabled = true;
            scr_turn_color_num.duration = 0.2f;
        }
        else if (turn == 2)
        {
            TweenColor scr_turn_color_num = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
            scr_turn_color_num.enabled = true;
            scr_turn_color_num.duration = 0.5f;
        }
        else if (turn == 3)
        {
            TweenColor scr_turn_color_num = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
            scr_turn_color_num.enabled = true;
            scr_turn_color_num.duration = 1f;
        }
        else if (turn == 0)
        {
            TweenColor scr_turn_color_num = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
            scr_turn_color_num.enabled = false;
            scr_turn_color_num.color = new Color(1, 0, 0, 1);
        }
        else
        {
            TweenColor scr_turn_color_num = scr_turnTextNumMesh.GetComponent("TweenColor") as TweenColor;
            scr_turn_color_num.enabled = false;
            scr_turn_color_num.color = new Color(1, 1, 1, 1);
        }

        // The label text comes from the text table; the shadow labels copy both texts.
        string tmp = CMData.instance.GetText(90118);

        scr_turnTextMesh.text = tmp;
        scr_turnTextMeshBG.text = scr_turnTextMesh.text;

        scr_turnTextNumMesh.text = turn.ToString();
        scr_turnTextNumMeshBG.text = scr_turnTextNumMesh.text;

     
    }

    /// <summary>
    /// Only redraws the count shown; m_nEnemyCurrentATKTurn is not changed here.
    /// </summary>
    public void decreaseTurn(int turn)
    {
        TurnTextMeshSetting(turn);
    }

    public void SetImage(string sName)
    {
        CharImg.spriteName = sName;
    }

    public void SetDamage(long nDamage)
    {
        GameManager.instance.WriteLog("SetDamage name : " + gameObject.name + " , nDamage" + nDamage.ToString());

        m_nEnemyIndex = int.Parse(gameObject.name);

        List<HeroClass> enterList = EnemyManager.instance.GetEnterEnemyList();

        

        GameManager.instance.WriteLog("SetDamage name : " + gameObject.name + " , GageBar Ani Process");

        float fLastGage = 0; // m_fGageSize 보다 같거나 작아야 함.
        // SetDamage reads the remaining HP from m_classEnemy rather than subtracting nDamage. HP
        // at or below 0 is clamped to 0.1 so the target width stays positive and tiny, and Update
        // then hides the bar.
        float fCurrentEnemyHp = (float)m_classEnemy.m_nCurrentEnemyHP;
        if (fCurrentEnemyHp <= 0f)
        {
            fCurrentEnemyHp = 0.1f;
        }
        // Target width equals the HP ratio times the gauge. For example, 450 of 1000 HP on a 148
        // gauge gives 66.6.
        float fHpPercent = fCurrentEnemyHp / m_classEnemy.GetEnemyHP() * m_fGageSize;

        fLastGage = fHpPercent - GageBar.transform.localScale.x;

        GameManager.instance.WriteLog("SetDamage name : " + gameObject.name + " , GageBar Ani Start");
        // The 0.8 s tween finishes inside the 1 s damage window, so Update's empty check sees the
        // final width.
        iTween.ScaleTo(GageBar.gameObject, iTween.Hash("scale", new Vector3(fHpPercent, GageBar.gameObject.transform.localScale.y, 1),
                                             "time", 0.8f,
                                             "easetype", iTween.EaseType.easeInSine,
                                             "looptype", iTween.LoopType.none));

        GameManager.instance.WriteLog("SetDamage name : " + gameObject.name + " , GageBar Ani End");
        // A second hit restarts the window and schedules another CheckGageTime. DieCheck's
        // m_bEnemyDie guard makes the extra calls do nothing after the first death.
        m_fDamageEndTime = 0f;
        m_bStartDamageAni = true;
        Invoke("CheckGageTime", m_fDamageEndTimeLimit);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the string in SetDamage.
    /// </summary>
    public void CheckGageTime()
    {
        GameManager.instance.WriteLog("CheckGageTime ");
        DieCheck();
    }

    public void LoadItemDrop(HeroClass Enemy, int nIndex)
    {
        // Spawns the same drop box as DieCheck but without the death bookkeeping. "G" passes type
        // 0 and level 0; "H" passes type 1 and the enemy's class level.
        if (m_classEnemy.m_sDropYN == "G")
        {
            float fHalf = CharImg.transform.localScale.x / 2;

            float fHeight = CharImg.transform.localScale.y / 2;

            RuneBoxControl rBox_Clone_0 = (RuneBoxControl)Instantiate(RuneOBJ);
            // The box starts at y 1000. Its drop origin is the sprite's centre x, which is half a
            // width right of the origin, at the dungeon's EnemyPos height.
            rBox_Clone_0.transform.position = new Vector3(0f, 1000f, 0);
            rBox_Clone_0.PlayerRuneDrop(1f, 0, RuneTarget.transform.position, RuneTarget.transform.position, new Vector3(transform.position.x + fHalf, mg_dungeon.instance.EnemyPos.position.y, transform.position.z), 0);
            mg_dungeon.instance.AddDropItem(rBox_Clone_0);
        }
        else if (m_classEnemy.m_sDropYN == "H")
        {
            float fHalf = CharImg.transform.localScale.x / 2;

            float fHeight = CharImg.transform.localScale.y / 2;

            RuneBoxControl rBox_Clone_0 = (RuneBoxControl)Instantiate(RuneOBJ);
            rBox_Clone_0.transform.position = new Vector3(0f, 1000f, 0);
            rBox_Clone_0.PlayerRuneDrop(1f, 1, RuneTarget.transform.position, RuneTarget.transform.position, new Vector3(transform.position.x + fHalf, mg_dungeon.instance.EnemyPos.position.y, transform.position.z), m_classEnemy.m_nClassLV);
            mg_dungeon.instance.AddDropItem(rBox_Clone_0);
        }
    }

    public void DieCheck()
    {
        GameManager.instance.WriteLog("DieCheck name : " + gameObject.name);
        // m_bEnemyDie is set before anything else, so repeated calls cannot grant gold, drops or
        // die counts twice.
        if (m_classEnemy.m_nCurrentEnemyHP <= 0 && m_classEnemy.m_bEnemyDie == false)
        {
            GameManager.instance.WriteLog("EnemyDie!!! name : " + gameObject.name);
            m_classEnemy.m_bEnemyDie = true;

            GameManager.instance.WriteLog("Kill Gold Setting!!! name : " + gameObject.name);
            mg_dungeon.instance.SetGetKillGold();

            GameManager.instance.WriteLog("Set Die!!! name : " + gameObject.name);
            // Hides the UI, starts the fade-out and plays the coin if kill gold is positive.
            SetDie(false);

            if (m_classEnemy.m_sDropYN == "G")
            {
                GameManager.instance.WriteLog("Gold Drop!!!!!! name : " + gameObject.name);
                float fHalf = CharImg.transform.localScale.x / 2;

                float fHeight = CharImg.transform.localScale.y / 2;

                RuneBoxControl rBox_Clone_0 = (RuneBoxControl)Instantiate(RuneOBJ);
                rBox_Clone_0.transform.position = new Vector3(0f, 1000f, 0);
                rBox_Clone_0.PlayerRuneDrop(1f, 0, RuneTarget.transform.position, RuneTarget.transform.position, new Vector3(transform.position.x + fHalf, mg_dungeon.instance.EnemyPos.position.y, transform.position.z), 0);
                mg_dungeon.instance.AddDropItem(rBox_Clone_0);
                GameManager.instance.WriteLog("Gold Drop End!!!!!! name : " + gameObject.name);
            }
            else if (m_classEnemy.m_sDropYN == "H")
            {
                GameManager.instance.WriteLog("Rune Drop!!!!!! name : " + gameObject.name);
                float fHalf = CharImg.transform.localScale.x / 2;

                float fHeight = CharImg.transform.localScale.y / 2;

                RuneBoxControl rBox_Clone_0 = (RuneBoxControl)Instantiate(RuneOBJ);
                rBox_Clone_0.transform.position = new Vector3(0f, 1000f, 0);
                rBox_Clone_0.PlayerRuneDrop(1f, 1, RuneTarget.transform.position, RuneTarget.transform.position, new Vector3(transform.position.x + fHalf, mg_dungeon.instance.EnemyPos.position.y, transform.position.z), m_classEnemy.m_nClassLV);
                mg_dungeon.instance.AddDropItem(rBox_Clone_0);
                GameManager.instance.WriteLog("Rune Drop End!!!!!! name : " + gameObject.name);
            }

            GameManager.instance.WriteLog("AddDieCount!!! name : " + gameObject.name);
            // Runs after the drop has been added to the dungeon.
            EnemyManager.instance.AddDieCount();
        }
    }

    // Enemy Die Setting 
    public void SetDie(bool bLoad)
    {
        GameManager.instance.WriteLog("Die Setting!!!!!! name : " + gameObject.name);
        TweenColor scr_ch_color = CharImg.GetComponent("TweenColor") as TweenColor;
        // Stops any hit flash so the sprite fades out without tinting.
        scr_ch_color.enabled = false;

        IconAttSpr.gameObject.SetActiveRecursively(false);

        GageBar.gameObject.SetActiveRecursively(false);
        GageBarBG.gameObject.SetActiveRecursively(false);
        scr_turnTextMesh.gameObject.SetActiveRecursively(false);
        scr_turnTextNumMesh.gameObject.SetActiveRecursively(false);
        scr_turnTextMeshBG.gameObject.SetActiveRecursively(false);
        scr_turnTextNumMeshBG.gameObject.SetActiveRecursively(false);

        GameManager.instance.WriteLog("Die Setting 2!!!!!! name : " + gameObject.name);
        if (bLoad == false)
        {
            // A live death starts Update's fade and shows the coin only when the stage's kill gold
            // is above 0. A load-time death makes the sprite instantly transparent with no coin.
            m_bDieAniStart = true;

            int nGoldValue = MissionQuestManager.instance.GetKillGold(mg_dungeon.instance.NowStageNum);

            if (nGoldValue > 0)
            {
                CoinAni.gameObject.SetActiveRecursively(true);
                CoinAni.Play();
            }
        }
        else
        {
            GameManager.instance.WriteLog("Enemy Alpha Setting!!!!!! name : " + gameObject.name);
            CharImg.alpha = 0f;
        }

        GameManager.instance.WriteLog("ClearDebuffList name : " + gameObject.name);
        ClearDebuffList();
    }

    // Enemy Hit 
    public void Hit(object val)
    {
        GameManager.instance.WriteLog("Enemy Hit!!!!!! name : " + gameObject.name);
        m_bDamageAni = true;

        m_nDamage = 0;

        // val must be a boxed long; unboxing any other type throws InvalidCastException.
        m_nDamage = (long)val;

        GameManager.instance.WriteLog("Enemy Hit!!!!!! name : " + gameObject.name + " , m_nDamage : " + m_nDamage.ToString());

        TweenColor scr_ch_color = CharImg.GetComponent("TweenColor") as TweenColor;
        // Enables the hit flash; EndMove switches it off when the animation finishes.
        scr_ch_color.enabled = true;

        
        isShake = true;
        // Skill grade 2 plays the heavy animation and shakes the screen, grade 1 plays the medium
        // animation, and any other value plays the light one. Each branch stops the current
        // animation first so the new one starts from its beginning.
        if (mg_dungeon.instance.m_nSkillAttackGrade == 2)
        {
            mg_dungeon.instance.ShakeScreen();
            CharAni.animation.Stop();
            CharAni.animation.Play("Enemy_dam_ani_H");
        }
        else if (mg_dungeon.instance.m_nSkillAttackGrade == 1)
        {
            CharAni.animation.Stop();
            CharAni.animation.Play("Enemy_dam_ani_M");
        }
        else
        {
            CharAni.animation.Stop();
            CharAni.animation.Play("Enemy_dam_ani_L");
        }

        GameManager.instance.WriteLog("Enemy Hit!!!!!! name : " + gameObject.name + " , Enemy Die Ani");

        // The bar update and the delayed death check follow every hit.
        SetDamage(m_nDamage);
    }


    private void EndMove()
    {
        TweenColor scr_ch_color = CharImg.GetComponent("TweenColor") as TweenColor;
        // The colour is reset before the tween is disabled so the sprite is left white rather than
        // at a mid-flash colour.
        scr_ch_color.color = new Color(1, 1, 1, 1);
        scr_ch_color.enabled = false;
    }

    public void SetTurnInc(bool bUsed)
    {
        m_bTurnInc = bUsed;
    }

    public bool GetTurnInc()
    {
        return m_bTurnInc;
    }
}
