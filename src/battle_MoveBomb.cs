/*
 * Moves a projectile sprite from a start point to an end point and, on arrival, plays a hit effect
 * and notifies a caller. Each public start method records the same call settings, runs
 * AttributeSetting and PathSetting, and then takes one of two routes: StartBomb hands the motion
 * to iTween, while the StartBall, CharBall, StartBall2 and StartBall3 variants build a three-point
 * Bezier curve that Update walks point by point. Both routes end in BombMoveAniEnd. It hides the
 * trail effects, optionally shows the power text and the EffectPlay burst, schedules destruction
 * one second later and, if asked, messages the stored receiver.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class battle_MoveBomb : MonoBehaviour {
    /// <summary>
    /// Duration in seconds of the iTween path move that BombMove starts.
    /// </summary>
    public float    t;
    private Vector3[] path;
    private float   pathX, pathY;

    public battle_EffectText mPowerTextAni;

    private int mPower        = new int();
    /// <summary>
    /// Offset added to every PathSetting point, moving the points 50 units along negative z;
    /// InitBomb sets it.
    /// </summary>
    private Vector3 Z;
    private bool _isBombAniPlay = new bool();
    
    /// <summary>
    /// When true, BombMoveAniEnd calls SendMessage(mFunctionName, mFunctionParam) on
    /// mFunctionReceiveobj after the move ends.
    /// </summary>
    private bool mUseSendMessage                = new bool();
    private GameObject mFunctionReceiveobj      = null;
    private string mFunctionName                = null;
    private object mFunctionParam               = null;

    private string mAttribute = null;

    public GameObject mAttackAniParent;

    public GameObject mBoombAni_Parent_Blue;
    public tk2dAnimatedSprite mBoombAni_Sprite_Blue;

    public GameObject mBoombAni_Parent_Green;
    public tk2dAnimatedSprite mBoombAni_Sprite_Green;
    
    public GameObject mBoombAni_Parent_Yellow;
    public tk2dAnimatedSprite mBoombAni_Sprite_Yellow;
    
    public GameObject mBoombAni_Parent_Red;
    public GameObject mBoombAni_Parent_Purple;

    private BezierPath bezierPath;
    private float m_fTime = 0.0f;
    /// <summary>
    /// The Bezier start methods set this flag; while it is true, Update advances along
    /// drawingPoints, using m_nCount as the index.
    /// </summary>
    private bool m_bStart = false;
    private int m_nCount = 0;
    private List<Vector3> drawingPoints;

    public GameObject[] BallEffect;
    public GameObject BallEffectOne;

    /// <summary>
    /// Per-axis amount of scale to remove over the flight. Only CharBall sets it, to the scale at
    /// launch, so the other variants keep the value it last held, which is zero on a fresh object.
    /// </summary>
    private Vector2 m_fDivPos;
    /// <summary>
    /// Size class that EffectPlay reads to pick the burst scale. Only StartBall2 sets it; otherwise
    /// it stays empty and no scale is applied.
    /// </summary>
    private string m_sImgType = string.Empty;
    private bool m_bBoomEffect = false;

    HeroClass Enermy;

    /// <summary>
    /// Hides every trail effect and the attack animation so nothing shows before a start method
    /// runs; AttributeSetting later shows BallEffectOne again.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < BallEffect.Length; i++)
        {
            BallEffect[i].SetActiveRecursively(false);
        }
        mAttackAniParent.SetActiveRecursively(false);
        BallEffectOne.gameObject.SetActiveRecursively(false);
    }

    void Start() {
    }


    /// <summary>
    /// Takes at most one step per frame, and only once 0.02 s have built up, because the timer
    /// resets after each step. A slow frame therefore never skips points, and a flight lasts at
    /// least Count × 0.02 s.
    /// </summary>
    void Update()
    {
       
        if (m_bStart)
        {
            m_fTime += Time.deltaTime;

            if (m_fTime >= 0.02f)
            {
                gameObject.transform.position = drawingPoints[m_nCount];

                // Each step removes scale/(Count + 10). With scale 1 and 40 points that is 1/50 =
                // 0.02 per step, leaving 0.2 at the last point, so the +10 keeps the scale above
                // zero.
                float x = m_fDivPos.x / (drawingPoints.Count + 10);
                float y = m_fDivPos.y / (drawingPoints.Count + 10);


                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - x , gameObject.transform.localScale.y - y, gameObject.transform.localScale.z);
                m_nCount++;
                // After the last point the flight stops and the index resets, so a later start
                // method begins at point 0; BombMoveAniEnd runs once per flight.
                if (m_nCount >= drawingPoints.Count)
                {
                    m_nCount = 0;
                    m_bStart = false;
                    BombMoveAniEnd();
                }
                m_fTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// Resets shared state before each start: it hides the attack animation and sets the z offset
    /// that PathSetting uses, so it must run before PathSetting.
    /// </summary>
    private void InitBomb() {
        mAttackAniParent.SetActiveRecursively(false);
        Z = new Vector3(0, 0, -50);
    }

    /// <summary>
    /// Straight move: after recording the settings, the object jumps to startpos and iTween tweens
    /// it to endpos over 0.2 s with ease-out. On completion iTween messages BombMoveAniEnd.
    /// </summary>
    public void StartBomb(Vector3 startpos, Vector3 endpos,
                            string attri, bool bombaniplay, int power,
                            bool message, GameObject functionreceiveobj, string functionname, object param) {
        InitBomb();
        _isBombAniPlay       = bombaniplay;
        mFunctionName        = functionname;
        mFunctionReceiveobj  = functionreceiveobj;
        mFunctionParam       = param;
        mPower               = power;
        mUseSendMessage      = message;

        AttributeSetting(attri);
        PathSetting(startpos, endpos);
        
        // Replaces the start+Z local position that PathSetting assigned with the unshifted world
        // start point.
        gameObject.transform.position   = startpos;

        iTween.MoveTo(gameObject, iTween.Hash("position", endpos, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "BombMoveAniEnd"));
    }

    /// <summary>
    /// Curved flight whose control point sits at the x midpoint, 63 units above the start's y. It
    /// is shifted 60 units left when StartIndex ≥ EndIndex and 60 units right otherwise. Example:
    /// start (0,0), end (200,0), StartIndex 3, EndIndex 1 gives tempx = 200 − 100 = 100 and a
    /// control point of (40, 63).
    /// </summary>
    public void StartBall(Vector3 startpos, Vector3 endpos,
                            string attri, bool bombaniplay, int power,
                            bool message, GameObject functionreceiveobj, string functionname, object param, int StartIndex, int EndIndex)
    {
        InitBomb();
        _isBombAniPlay = bombaniplay;
        mFunctionName = functionname;
        mFunctionReceiveobj = functionreceiveobj;
        mFunctionParam = param;
        mPower = power;
        mUseSendMessage = message;

        AttributeSetting(attri);
        PathSetting(startpos, endpos);

        gameObject.transform.position = startpos;

        bezierPath = new BezierPath();
        List<Vector3> points = new List<Vector3>();
        points.Add(startpos); 

        float tempx = endpos.x - (endpos.x - startpos.x) / 2;
        float tempy = endpos.y - (endpos.y - startpos.y) / 2;

        if (StartIndex >= EndIndex)
        {
            points.Add(new Vector3(tempx - 60, startpos.y + 63, endpos.z));
        }
        else
        {
            points.Add(new Vector3(tempx + 60, startpos.y + 63, endpos.z));
        }

        points.Add(endpos);

        // BezierPath turns the three points into drawing points, which Update visits in order;
        // m_bStart is set only after drawingPoints is filled.
        bezierPath.SetCurveCount(4);
        bezierPath.Interpolate(points, 1f / 4);
        drawingPoints = bezierPath.GetDrawingPoints0();

        m_fTime = 0.0f;
        m_nCount = 0;
        m_bStart = true;
    }

    /// <summary>
    /// Uses the same curve as StartBall, but with the control point directly above the midpoint, 63
    /// units over the start's y. It also stores the launch scale in m_fDivPos, so Update shrinks
    /// the object during the flight.
    /// </summary>
    public void CharBall(Vector3 startpos, Vector3 endpos,
                        string attri, bool bombaniplay, int power,
                        bool message, GameObject functionreceiveobj, string functionname, object param)
    {

       
        InitBomb();
        _isBombAniPlay = bombaniplay;
        mFunctionName = functionname;
        mFunctionReceiveobj = functionreceiveobj;
        mFunctionParam = param;
        mPower = power;
        mUseSendMessage = message;
        AttributeSetting(attri);
        PathSetting(startpos, endpos);
        gameObject.transform.position = startpos;

        bezierPath = new BezierPath();
        List<Vector3> points = new List<Vector3>();
        points.Add(startpos); 

        float tempx = endpos.x - (endpos.x - startpos.x) / 2;
        float tempy = endpos.y - (endpos.y - startpos.y) / 2;

        points.Add(new Vector3(tempx, startpos.y + 63, endpos.z));


        points.Add(endpos);

        bezierPath.SetCurveCount(4);
        bezierPath.Interpolate(points, 1f / 4);
        drawingPoints = bezierPath.GetDrawingPoints0();

        m_fTime = 0.0f;
        m_nCount = 0;
        m_bStart = true;

        m_fDivPos = new Vector2(gameObject.transform.localScale.x, gameObject.transform.localScale.y);
    }

    /// <summary>
    /// Records the size class for EffectPlay and arcs high over the target. The control point is
    /// 150 units above the end's y and shifted 60 units back toward the start side: +60 when moving
    /// left, −60 when moving right. Example: start (300,0), end (100,0) gives tempx 200 and a
    /// control point of (260, 150).
    /// </summary>
    public void StartBall2(string sImgType, Vector3 startpos, Vector3 endpos,
                        string attri, bool bombaniplay, int power,
                        bool message, GameObject functionreceiveobj, string functionname, object param)
    {
        InitBomb();
        m_sImgType = sImgType;
        _isBombAniPlay = bombaniplay;
        mFunctionName = functionname;
        mFunctionReceiveobj = functionreceiveobj;
        mFunctionParam = param;
        mPower = power;
        mUseSendMessage = message;
        AttributeSetting(attri);
        PathSetting(startpos, endpos);
        gameObject.transform.position = startpos;

        bezierPath = new BezierPath();
        List<Vector3> points = new List<Vector3>();
        points.Add(startpos);

        float tempx = endpos.x - (endpos.x - startpos.x) / 2;
        float tempy = endpos.y - (endpos.y - startpos.y) / 2;
        if (startpos.x >= endpos.x) //방향이 왼쪽
        {
            points.Add(new Vector3(tempx + 60, endpos.y + 150, endpos.z));
        }
        else //방향이 오른쪽
        {
            points.Add(new Vector3(tempx - 60, endpos.y + 150, endpos.z));
        }
        points.Add(endpos);

        bezierPath.SetCurveCount(4);
        bezierPath.Interpolate(points, 1f / 4);
        drawingPoints = bezierPath.GetDrawingPoints0();

        m_fTime = 0.0f;
        m_nCount = 0;
        m_bStart = true;
    }

    /// <summary>
    /// Places the control point 100 units above the start's y. In PVP mode it always sits 100 units
    /// left of the midpoint; otherwise it sits 200 units back toward the start side.
    /// </summary>
    public void StartBall3(Vector3 startpos, Vector3 endpos,
                            string attri, bool bombaniplay, int power,
                            bool message, GameObject functionreceiveobj, string functionname, object param)
    {
        InitBomb();
        _isBombAniPlay          = bombaniplay;
        mFunctionName           = functionname;
        mFunctionReceiveobj     = functionreceiveobj;
        mFunctionParam          = param;
        mPower                  = power;
        mUseSendMessage         = message; 
        AttributeSetting(attri);
        PathSetting(startpos, endpos);

        gameObject.transform.position = startpos;

        bezierPath = new BezierPath();
        List<Vector3> points = new List<Vector3>();
        points.Add(startpos);

        float tempx = endpos.x - (endpos.x - startpos.x) / 2;
        float tempy = endpos.y - (endpos.y - startpos.y) / 2;
        if (GameManager.instance.m_bPVPMode)
        {
            points.Add(new Vector3(tempx - 100 , startpos.y + 100, endpos.z));
        }
        else if (startpos.x >= endpos.x) //방향이 왼쪽
        {
            points.Add(new Vector3(tempx + 200 , startpos.y + 100, endpos.z));
        }
        else //방향이 오른쪽
        {
            points.Add(new Vector3(tempx - 200, startpos.y + 100, endpos.z));
        }
        points.Add(endpos);

        bezierPath.SetCurveCount(4);
        bezierPath.Interpolate(points, 1f / 4);
        drawingPoints = bezierPath.GetDrawingPoints0();


        m_fTime = 0.0f;
        m_nCount = 0;
        m_bStart = true;

    }




    /// <summary>
    /// Follows the four-point path from PathSetting in local space over t seconds with ease-in-out,
    /// then messages BombMoveAniEnd on this object.
    /// </summary>
    private void BombMove() {
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "path", path, "time", t, "easetype", iTween.EaseType.easeInOutQuad, "movetopath", false,
	                                            "oncomplete", "BombMoveAniEnd", "oncompletetarget", gameObject)); 
    }    
    /// <summary>
    /// Reached either from iTween's oncomplete or from Update at the last Bezier point. Trail
    /// effects are hidden first. Then either the power text and EffectPlay run (EffectPlay
    /// schedules destruction itself) or a plain one-second destroy is scheduled. Because
    /// destruction is delayed, the object still exists when the message is sent.
    /// </summary>
    private void BombMoveAniEnd() {

        for (int i = 0; i < BallEffect.Length; i++)
        {
            BallEffect[i].SetActiveRecursively(false);
        }
        BallEffectOne.gameObject.SetActiveRecursively(false);

        if (_isBombAniPlay) {
            mPowerTextAni.Start_RandomMoveInFadeOutAni(mPower, mAttribute);
            EffectPlay();
        }
        else {
            Destroy(gameObject, 1.0f);
        }
        
        if (mUseSendMessage) {
            if (mFunctionReceiveobj == null)	Debug.Break();

            mFunctionReceiveobj.SendMessage(mFunctionName, mFunctionParam);
        }
    }

    /// <summary>
    /// In PVP mode no burst plays and the object is simply destroyed after one second. Otherwise
    /// the letter F, W, T, L or D activates and plays the red, blue, green, yellow or purple burst.
    /// The size class T1–T4 sets the attack animation's scale, largest for T1, with L using larger
    /// scales than the others. An unknown letter or size class changes nothing, but the object is
    /// still destroyed.
    /// </summary>
    private void EffectPlay()
    {
        if (GameManager.instance.m_bPVPMode)
        {
            Destroy(gameObject, 1.0f);
            return;
        }

        m_bBoomEffect = true;

        switch (mAttribute)
        {
            case "F" :
                mBoombAni_Parent_Red.SetActiveRecursively(true);
                mBoombAni_Parent_Red.animation.Play();
                mAttackAniParent.transform.localPosition = new Vector3(0, 20, 0);
                if (m_sImgType == "T1")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1000, 1000, 1);
                }
                else if (m_sImgType == "T2")
                {
                    mAttackAniParent.transform.localScale = new Vector3(900, 900, 1);
                }
                else if (m_sImgType == "T3")
                {
                    mAttackAniParent.transform.localScale = new Vector3(700, 700, 1);
                }
                else if (m_sImgType == "T4")
                {
                    mAttackAniParent.transform.localScale = new Vector3(400, 400, 1);
                }
                break;

            case "W" :
                mBoombAni_Parent_Blue.SetActiveRecursively(true);
                mBoombAni_Parent_Blue.animation.Play();
                mAttackAniParent.transform.localPosition = new Vector3(0, 20, 0);
                if (m_sImgType == "T1")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1000, 1000, 1);
                }
                else if (m_sImgType == "T2")
                {
                    mAttackAniParent.transform.localScale = new Vector3(900, 900, 1);
                }
                else if (m_sImgType == "T3")
                {
                    mAttackAniParent.transform.localScale = new Vector3(700, 700, 1);
                }
                else if (m_sImgType == "T4")
                {
                    mAttackAniParent.transform.localScale = new Vector3(400, 400, 1);
                }
                break;

            case "T" :
                mBoombAni_Parent_Green.SetActiveRecursively(true);
                mBoombAni_Parent_Green.animation.Play();
                mAttackAniParent.transform.localPosition = new Vector3(0, 20, 0);
                if (m_sImgType == "T1")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1000, 1000, 1);
                }
                else if (m_sImgType == "T2")
                {
                    mAttackAniParent.transform.localScale = new Vector3(900, 900, 1);
                }
                else if (m_sImgType == "T3")
                {
                    mAttackAniParent.transform.localScale = new Vector3(700, 700, 1);
                }
                else if (m_sImgType == "T4")
                {
                    mAttackAniParent.transform.localScale = new Vector3(400, 400, 1);
                }
                break;

            case "L":
                mBoombAni_Parent_Yellow.SetActiveRecursively(true);
                mBoombAni_Parent_Yellow.animation.Play();
                mAttackAniParent.transform.localPosition = new Vector3(0, 20, 0);
                if (m_sImgType == "T1")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1800, 1800, 1);
                }
                else if (m_sImgType == "T2")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1200, 1200, 1);
                }
                else if (m_sImgType == "T3")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1000, 1000, 1);
                }
                else if (m_sImgType == "T4")
                {
                    mAttackAniParent.transform.localScale = new Vector3(600, 600, 1);
                }
                break;
            case "D":
                mBoombAni_Parent_Purple.SetActiveRecursively(true);
                mBoombAni_Parent_Purple.animation.Play();
                mAttackAniParent.transform.localPosition = new Vector3(0, 20, 0);
                if (m_sImgType == "T1")
                {
                    mAttackAniParent.transform.localScale = new Vector3(1000, 1000, 1);
                }
                else if (m_sImgType == "T2")
                {
                    mAttackAniParent.transform.localScale = new Vector3(900, 900, 1);
                }
                else if (m_sImgType == "T3")
                {
                    mAttackAniParent.transform.localScale = new Vector3(500, 500, 1);
                }
                else if (m_sImgType == "T4")
                {
                    mAttackAniParent.transform.localScale = new Vector3(400, 400, 1);
                }
                break;
        }
        Destroy(gameObject, 1.0f);
    }

    /// <summary>
    /// Builds four points, each shifted by Z: the start; the x midpoint one unit above the end's y;
    /// a point five units from the end's x toward zero and three units above its y; and the end.
    /// Example: start (0,0,0), end (100,40,0) gives (0,0,−50), (50,41,−50), (95,43,−50),
    /// (100,40,−50).
    /// </summary>
    private void PathSetting(Vector3 startVec, Vector3 endVec) {
        gameObject.transform.localPosition  = startVec + Z;

        path    = new Vector3[4];            
        
        path[0] = startVec + Z;
        
        pathX   = startVec.x + (endVec.x - startVec.x) / 2.0f;
        
        pathY   = endVec.y + 1;
        
        path[1] = new Vector3(pathX, pathY, 0) + Z;
        if (endVec.x >= 0) {
            pathX = endVec.x - 5;
        }
        else {
            pathX = endVec.x + 5;
        }
        pathY   = endVec.y + 3;
        path[2] = new Vector3(pathX, pathY, 0) + Z;
        path[3] = endVec + Z;
    }
    
    /// <summary>
    /// Stores the attribute letter that EffectPlay switches on and shows the single trail effect
    /// for the flight; BombMoveAniEnd hides it again.
    /// </summary>
    private void AttributeSetting(string attribute) {
        mAttribute = attribute;
        int tempVal = GameManager.instance.GetIntAtt(mAttribute);

        BallEffectOne.gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Splits a 0xRRGGBB integer into red, green and blue bytes scaled to 0–1, with full alpha;
    /// bits above the low 24 are ignored.
    /// </summary>
    private Color HexToRGB(int pColor) {
        Color newColor = new Color();
        
        newColor.r  = (float)((pColor & 0x00ff0000) >> 16) / 255.0f;
        newColor.g  = (float)((pColor & 0x0000ff00) >> 8) / 255.0f;
        newColor.b  = (float)((pColor & 0x000000ff)) / 255.0f;
        
        newColor.a  = 1.0f;
        
        return newColor;
    }
}
