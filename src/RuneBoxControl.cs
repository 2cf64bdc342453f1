/*
 * Animates a dropped gold or bead item: PlayerRuneDrop stores where it lands and where it flies
 * to, picks its sprite and builds a Bezier path from the drop point through an offset midpoint to
 * the target. Update then waits out the delay, plays the drop sound and animation, and switches to
 * the idle animation when it ends. HideStart starts the flight, after which Update steps along the
 * path every 0.02 seconds while shrinking the item, reports gold or a rune to mg_dungeon at the
 * end and destroys the object. HideStart relies on the path built by PlayerRuneDrop.
 */
using UnityEngine;

public class RuneBoxControl : MonoBehaviour {

    public GameObject RuneOBJ;
    private float m_fPlayTime;
    private float m_fDelayTime;
    private bool m_bPlayRnueAni;

    private Vector3 m_vOBJPos;
    private Vector3 m_vRunePos;
    private Vector3 m_vMoneyPos;

    private bool m_bHideStart;
    private float m_fHideTimer;
    private float m_fHideTime = 1.0f;

    //비지어 곡선 코드는 비지어 곡선 스크립트 참조.
    private int m_nItemIndex;
    private BezierPath bezierPath;
    private float m_fBezierTime;
    private bool m_bBezierStart;
    private int m_nBezierCount;
    private System.Collections.Generic.List<Vector3> drawingBezierPoints;
    
    private Vector2 m_fDivPos;

    public bool m_bDroped;

    private int m_nClassLV;

    public UISprite img_bead;
    private int m_nCurrentStage;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        //RuneDrop 애니메이션 플레이 관련 코드
        if (m_bPlayRnueAni)
        {
            m_fPlayTime += Time.deltaTime;
            // Once the delay passes, the sound depends on the item (DropGold for index 0, DropRune
            // otherwise) while the animation is the same, and the object snaps to its drop
            // position.
            if (m_fPlayTime >= m_fDelayTime)
            {
                if (m_nItemIndex == 0)
                {
                    SoundManager.instance.PlaySound("DropGold", false);
                    RuneOBJ.animation.Play("caps_drop_Animation");
                }
                else
                {
                    SoundManager.instance.PlaySound("DropRune", false);
                    RuneOBJ.animation.Play("caps_drop_Animation");
                }
                m_fPlayTime = 0.0f;
                m_bPlayRnueAni = false;
                transform.position = m_vOBJPos;
            }
        }

        // Idle starts only for index 0 or 1, once the drop animation has finished; m_bDroped keeps
        // it from restarting.
        if (m_nItemIndex == 0)//골드
        {
            if (!m_bDroped && !m_bPlayRnueAni && !RuneOBJ.animation.IsPlaying("caps_drop_Animation"))//드랍된 후
            {
                RuneOBJ.animation.Play("caps_Idle_Animation");
                m_bDroped = true;
            }
        }
        else if (m_nItemIndex == 1 && !m_bDroped && !m_bPlayRnueAni && !RuneOBJ.animation.IsPlaying("caps_drop_Animation"))//비드
        {
            RuneOBJ.animation.Play("caps_Idle_Animation");
            m_bDroped = true;
        }

        if (m_bBezierStart)
        {
            m_fBezierTime += Time.deltaTime;
            // At most one point per frame, and the timer resets to zero rather than carrying over,
            // so the flight takes at least 0.02 seconds per point and longer at low frame rates.
            if (m_fBezierTime >= 0.02f)
            {
                transform.position = drawingBezierPoints[m_nBezierCount];
                // Each step shrinks by the starting scale divided by (point count + 10), so after
                // all points the item is left at 10/(count + 10) of its size: with 40 points, 1/50
                // per step, ending at 20%.
                float fDiv1 = m_fDivPos.x / (drawingBezierPoints.Count + 10);
                float fDiv2 = m_fDivPos.y / (drawingBezierPoints.Count + 10);
                transform.localScale = new Vector3(transform.localScale.x - fDiv1, transform.localScale.y - fDiv2, transform.localScale.z);
                m_nBezierCount++;
                if (m_nBezierCount >= drawingBezierPoints.Count)
                {
                    m_nBezierCount = 0;
                    m_bBezierStart = false;
                    
                    // Gold reports with the stage passed to HideStart; any other index reports a
                    // rune.
                    if (m_nItemIndex == 0)
                    {
                        mg_dungeon.instance.SetGetMoney(m_nCurrentStage);
                    }
                    else
                    {
                        mg_dungeon.instance.SetGetRune();
                    }
                    DestroyObject(gameObject);
                }
                m_fBezierTime = 0.0f;
            }
        }
	}

    public void PlayerRuneDrop(float fTime, int nIndex, Vector3 vMenuRune, Vector3 vMenuGold, Vector3 vOBJPos, int nLV)
    {
        m_nItemIndex = nIndex;
        m_fPlayTime = 0;
        m_fDelayTime = fTime;
        m_bPlayRnueAni = true;
        m_vOBJPos = vOBJPos;
        m_vRunePos = vMenuRune;
        m_vMoneyPos = vMenuGold;
        m_nClassLV = nLV;

        // Starting scale, used as the total for the shrink steps during the flight.
        m_fDivPos = new Vector2(transform.localScale.x, transform.localScale.y);
        
        bezierPath = new BezierPath();
        System.Collections.Generic.List<Vector3> alTemp = new System.Collections.Generic.List<Vector3>();
        alTemp.Add(m_vOBJPos);

        Vector3 vTargetPos;
        if (m_nItemIndex == 0)
        {
            // The target is the rune position for every index; vMenuGold is only stored.
            vTargetPos = m_vRunePos;

            img_bead.spriteName = "money";
            img_bead.gameObject.transform.localScale = new Vector3(80, 99, 0);
        }
        else
        {
            vTargetPos = m_vRunePos;

            // Levels 1 to 5 pick a capsule sprite; any other level falls back to the money sprite.
            if (nLV == 1)
            {
                img_bead.spriteName = "gacha_capsule1";
            }
            else if (nLV == 2)
            {
                img_bead.spriteName = "gacha_capsule2";
            }
            else if (nLV == 3)
            {
                img_bead.spriteName = "gacha_capsule3";
            }
            else if (nLV == 4)
            {
                img_bead.spriteName = "gacha_capsule4";
            }
            else if (nLV == 5)
            {
                img_bead.spriteName = "gacha_capsule5";
            }
            else
            {
                img_bead.spriteName = "money";
            }
            img_bead.gameObject.transform.localScale = new Vector3(84, 75, 0);
        }
        

        // Written as target minus half the distance, this is the average of start and target.
        float fMedX = vTargetPos.x - ((vTargetPos.x - m_vOBJPos.x) / 2);
        float fMedY = vTargetPos.y - ((vTargetPos.y - m_vOBJPos.y) / 2);

        Vector3 vMedOBJ;
        // The midpoint moves 30 units in x toward the start's side: start (0,0) and target
        // (200,100) give (100,50), shifted to (70,50).
        if (m_vOBJPos.x <= vTargetPos.x)
        {
            vMedOBJ = new Vector3(fMedX - 30.0f, fMedY, m_vOBJPos.z);
        }
        else
        {
            vMedOBJ = new Vector3(fMedX + 30.0f, fMedY, m_vOBJPos.z);
        }

        //시작과 끝 지점, 중간지점 설정
        alTemp.Add(vMedOBJ);
        alTemp.Add(vTargetPos);
        bezierPath.SetCurveCount(5);
        bezierPath.Interpolate(alTemp, 0.25f);

        drawingBezierPoints = bezierPath.GetDrawingPoints0();
        m_fBezierTime = 0.0f;
    }

    public void HideStart(int nCurrentStage)
    {
        // The stage is kept for the gold report at the end of the flight.
        m_nCurrentStage = nCurrentStage;
        m_bBezierStart = true;
        RuneOBJ.animation.Play("caps_Idle_Animation");
        if (m_nItemIndex == 0)
        {
            SoundManager.instance.PlaySound("GetGold", false);
        }
        else
        {
            SoundManager.instance.PlaySound("GetRune", false);
        }
    }

    public void DestroyItem()
    {
        DestroyObject(gameObject);
    }
}
