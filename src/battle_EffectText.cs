/*
 * Drives a floating battle number, such as damage, heal or combo values, shown through a
 * foreground label and a background label that always receive the same text. Each public Start_*
 * method first calls IsPossibleToStart to set the target value and the playing flag. It then
 * starts one of three kinds of motion: an iTween path or scale, the component's legacy Animation,
 * or the frame-by-frame bounce in Update. Every frame, Update runs the manual bounce, then
 * UpdateText (random digits or a count toward the target), then TextReset, and finally the hide
 * timer that blanks both labels. iTween reaches LoopEnd and ComboAnimationEnd by message name, so
 * renaming those methods silently drops their callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class battle_EffectText : MonoBehaviour
{
    /// <summary>
    /// Decides what happens after a count ends. Only MOVEOUTFADEOUT, FIXEDPLACEFADEOUT and
    /// BOUNCEOUTFAIDOUT make CheckTextResetReserve schedule a clear. FIXEDPLACEFADEOUT also makes
    /// UpdateText render "now/total" and makes ComboAnimationEnd blank the labels.
    /// </summary>
    private enum ANITYPE
    {
        NONE,
        BOUNCE,
        BOUNCEOUTFAIDOUT,
        FIXEDPLACEFADEOUT,
        MOVEINFADEOUT,
        MOVEOUTFADEOUT,
    }

    /// <summary>
    /// Serves as the step divisor in IsPossibleToStart, so a count reaches its target in about ten
    /// ticks. It is also the wrap limit for each digit counter in DrawText and the smallest bucket
    /// for the random digits in UpdateText.
    /// </summary>
    private const int DevisionVal = 10;
    /// <summary>
    /// Seconds that TextReset waits, after a count finishes and a reset is reserved, before it
    /// blanks the labels and zeroes the values.
    /// </summary>
    private const float TextResetDelayTime = 0.8f;

    public float comboTotaltime;
    public Vector3 startScale;
    public Vector3 endScale;
    public float startTime;
    public float endTime;
    public float ComboTextHeight;
    bool scaleup;
    bool playing;
    bool IsRamdomTxt = false;

    public UILabel comboText;
    public UILabel comboTextBG;

    /// <summary>
    /// TotalValue is only used as the denominator in the FIXEDPLACEFADEOUT "now/total" text.
    /// </summary>
    int TotalValue = 0;
    /// <summary>
    /// MaxValue is the target that UpdateText counts NowValue toward; LoopEnd and the bounce end in
    /// Update also write it out directly.
    /// </summary>
    int MaxValue = 0;
    int NowValue = 0;

    /// <summary>
    /// Three-point path passed to iTween. Start allocates it, and each path-setting method replaces
    /// it with a new array.
    /// </summary>
    Vector3[] comboMovePath;
    int plusValue = 0;

    float NowTextResetDelayTime = 0f;

    bool TextResetReserve = false;

    int mCount = 0;
    /// <summary>
    /// mpos and mvec hold the position and scale captured in Start. Start_BounceAni builds its path
    /// around mpos, and LoopEnd restores the scale to mvec.
    /// </summary>
    Vector3 mpos;
    Vector3 mvec;
  

    /// <summary>
    /// Hide timer. While m_bHideTime is set, Update adds frame time to m_fCurrentHideTime and
    /// blanks both labels once it reaches m_fHideTime. That limit is 1 second by default and 0.5
    /// seconds after StartBounce with a non-positive value.
    /// </summary>
    float m_fHideTime = 1f;
    float m_fCurrentHideTime = 0f;
    bool m_bHideTime = false;

    int m_nMaxVar = 0;

    ANITYPE AniType;

    /// <summary>
    /// Running damage total. Start_BounceAniPlayerDamage adds every hit to it until ResetDamage, so
    /// consecutive hits display the sum.
    /// </summary>
    int m_nDamage = 0;

    Vector3 backPos;

    /// <summary>
    /// Rest pose captured in Start; the manual bounce in Update snaps back to FirstPos and
    /// FirstScale.
    /// </summary>
    Vector3 FirstPos;
    Vector3 CurrentPos;
    Vector3 FirstScale;
    Vector3 CurrentScale;

    bool m_bBounceAniStart = false;
    float m_fBounceAniTime = 0f;
    bool m_bBounceDown = false;
    
    bool m_bHideText = false;

    float m_fTextRotateTime = 0f;

    bool m_bPlayTextAni = false;

    // 전투데미지 Digit 컨트롤 변수를 추가합니다.
    int m_nPreNum = 0;
    int m_nCurNum = 0;
    float m_fTextScrollingTime = 0;
    bool m_bStartTextScrolling = false;

    /// <summary>
    /// Digit-scrolling state for DrawText. m_listNumber holds the digits of m_nPreNum,
    /// m_listCounting holds the 0 to 9 digit shown in each position, and m_listLastNumber holds the
    /// digits of the last settled value.
    /// </summary>
    List<int> m_listNumber = new List<int>();
    List<int> m_listLastNumber = new List<int>();

    List<int> m_listCounting = new List<int>();

    /// <summary>
    /// Elapsed scrolling time at which the leading digit advances next.
    /// </summary>
    float m_fFirstTime = 0f;
    int m_nCurrentTextNum = 0;

    /// <summary>
    /// Sign prefix, either "-" or "+", placed before every value written to the labels; Init clears
    /// it.
    /// </summary>
    string m_strPlusMinus = string.Empty;
    float m_bfTime1 = 0f;

    int m_nFinalNum = 0;
    string numText = null;
    /// <summary>
    /// When set, Update starts the hide timer as soon as the legacy animation stops playing.
    /// </summary>
    bool m_bOnceTextAni = false;

    /// <summary>
    /// Set by a zero-damage hit so that UpdateText shows "0" while the target is 0; cleared when
    /// the hide timer fires.
    /// </summary>
    bool m_bNoDamage = false;

    /// <summary>
    /// Unity runs Awake before Start. comboMovePath and mpos must exist here before Start_BounceAni
    /// indexes or reads them.
    /// </summary>
    void Start()
    {
        comboMovePath = new Vector3[3];
        AniType = ANITYPE.NONE;

        NowTextResetDelayTime = 0f;
        TextResetReserve = false;

        mCount = 0;
        mpos = this.gameObject.transform.position;
        mvec = this.gameObject.transform.localScale;

        IsRamdomTxt = false;

        FirstPos = this.gameObject.transform.position;
        FirstScale = this.gameObject.transform.localScale;
    }

    void Awake()
    {
        MaxValue = 0;
        NowValue = 0;
    }

    void Update()
    {
        // Two-phase bounce. The rise lasts 0.1 seconds at 400 units/s up and +2 scale/s, about 40
        // units and +0.2 scale in total. The fall then lasts up to 0.6 seconds at 100 units/s down
        // and -0.5 scale/s.
        if(m_bBounceAniStart)
        {
            m_fBounceAniTime += Time.deltaTime;

            if(!m_bBounceDown)
            {
                if(m_fBounceAniTime <= 0.1f)
                {
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 400 * Time.deltaTime, this.gameObject.transform.position.z);
                    this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x + 2 * Time.deltaTime, this.gameObject.transform.localScale.y + 2 * Time.deltaTime, this.gameObject.transform.localScale.z);
                   
                }
                else
                {
                    m_fBounceAniTime = 0f;
                    m_bBounceDown = true;
                }
            }
            else
            {
                if(m_fBounceAniTime <= 0.6f)
                {
                    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x,
                                                                     this.gameObject.transform.position.y - 100 * Time.deltaTime,
                                                                     this.gameObject.transform.position.z);
                    this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x - 0.5f * Time.deltaTime,
                                                                       this.gameObject.transform.localScale.y - 0.5f * Time.deltaTime,
                                                                      this.gameObject.transform.localScale.z);
                    // The 0.6-second fall would cover about 60 units, more than the 40 risen. This
                    // clamp therefore snaps back to the rest pose once the label crosses
                    // FirstPos.y, and it snaps again on each later frame of the fall.
                    if(this.gameObject.transform.position.y <= FirstPos.y)
                    {
                        this.gameObject.transform.position = FirstPos;
                        this.gameObject.transform.localScale = FirstScale;
                    }
                }
                else
                {
                    m_fBounceAniTime = 0f;
                    m_bBounceDown = false;
                    m_bBounceAniStart = false;

                    this.gameObject.transform.position = FirstPos;
                    this.gameObject.transform.localScale = FirstScale;

                    // After a bounce flagged to hide, shows the final value and starts a fresh
                    // 1-second hide timer.
                    if(m_bHideText)
                    {
                        m_bHideText = false;
                        m_bHideTime = true;
                        m_fHideTime = 1f;
                        m_fCurrentHideTime = 0f;
                        comboText.text = m_strPlusMinus + MaxValue;
                        comboTextBG.text = m_strPlusMinus + MaxValue;
                    }
                }
            }
        }

        // UpdateText runs before TextReset, so a count that finishes this frame reserves its reset
        // and the reset starts timing in the same frame.
        UpdateText();
        TextReset();

        if(m_bHideTime)
        {
            m_fCurrentHideTime += Time.deltaTime;

            // Text가 숨겨지는 시간이 다 된 경우 Text를 화면에서 hide시킵니다.
            if(m_fCurrentHideTime >= m_fHideTime)
            {
                // Clearing playing stops UpdateText from counting further.
                if(playing)
                    playing = false;

                m_bNoDamage = false;

                m_fCurrentHideTime = 0f;
                m_bHideTime = false;
                comboText.text = string.Empty;
                comboTextBG.text = string.Empty;
            }
        }

        // 한번 애니메이션을 재생하는 Text의 애니메이션이 끝나면 Text를 화면에서 hide시킵니다.
        if (m_bOnceTextAni == true && !animation.isPlaying)
        {
            // The hide timer starts from zero but keeps whatever m_fHideTime was last set to.
            m_bOnceTextAni = false;
            m_bHideTime = true;
            m_fCurrentHideTime = 0f;
        }
    }


    void FixedUpdate()
    {
        
    }

    /// <summary>
    /// Settles on a value by scrolling digits for 0.5 seconds. The leading counter advances
    /// m_listNumber[0] times, evenly spaced: each step moves its threshold by 0.5 /
    /// m_listNumber[0]. With a leading digit of 4, it steps at 0.125, 0.25, 0.375 and so on. Every
    /// counter wraps from 10 back to 0.
    /// </summary>
    void DrawText()
    {
        if (m_bStartTextScrolling == true)
        {
            m_fTextScrollingTime += Time.fixedDeltaTime;

            if (m_fTextScrollingTime < 0.5f)
            {
                // (현재 출력되는 숫자 - 이전 숫자) / 10해서 나온 잔여값들만큼 0.5초 동안 수정해줍니다.
                if (m_fTextScrollingTime >= m_fFirstTime)
                {
                    m_fFirstTime += 0.5f / m_listNumber[0];
                    m_listCounting[0] += 1;

                    if (m_listCounting[0] >= DevisionVal)
                        m_listCounting[0] = 0;
                }

                // When there are two or more digits, the trailing counters advance together every
                // 0.03 seconds.
                if (m_listCounting.Count > 1)
                {
                    m_bfTime1 += Time.fixedDeltaTime;

                    if (m_bfTime1 >= 0.03f)
                    {
                        m_bfTime1 = 0f;

                        // The loop covers indices 1 to Count-2. Each pass sets the next counter to
                        // the current one plus one, so the last digit is written only by its
                        // neighbour. For example, with counters [x,3,5] and i=1, they become
                        // [x,4,5].
                        for (int i = 1; i < m_listCounting.Count - 1; i++)
                        {
                            m_listCounting[i] += 1;

                            if ((i + 1) < m_listCounting.Count)
                                m_listCounting[i + 1] = m_listCounting[i] + 1;

                            if (m_listCounting[i] >= DevisionVal)
                                m_listCounting[i] = 0;

                            if ((i + 1) < m_listCounting.Count && m_listCounting[i + 1] >= DevisionVal)
                                m_listCounting[i + 1] = 0;
                        }
                    }
                }

                // numText starts as null, and appending ints to a null string in C# treats it as
                // empty. It is emptied again after use.
                for (int i = 0; i < m_listCounting.Count; i++ )
                    numText += m_listCounting[i];

                comboText.text = numText;
                comboTextBG.text = comboText.text;
                numText = string.Empty;
            }
            else
            {
                // Once 0.5 seconds have passed, shows m_nCurNum, records its digits, and prepares
                // the next round.
                m_bStartTextScrolling = false;
                m_fTextScrollingTime = 0f;

                comboText.text = m_nCurNum.ToString();
                comboTextBG.text = comboText.text;
                m_listLastNumber.Clear();

                string sNum = m_nCurNum.ToString();

                for (int i = 0; i < sNum.Length; i++)
                {
                    int val = int.Parse(sNum[i].ToString());
                    m_listLastNumber.Add(val);
                }

                m_listCounting.Clear();
                m_listNumber.Clear();

                // m_nCurNum grows by 250, and m_nPreNum ends as the old m_nCurNum. For example,
                // 1200 is shown, m_nCurNum becomes 1450, m_nPreNum becomes 1200, m_listNumber
                // becomes [1,2,0,0] and m_fFirstTime becomes 0.5.
                m_nCurNum += 250;
                m_nPreNum = 250;

                m_nPreNum = m_nCurNum - m_nPreNum;

                string sPreNum = m_nPreNum.ToString();

                for (int i = 0; i < sPreNum.Length; i++)
                {
                    int val = int.Parse(sPreNum[i].ToString());
                    m_listNumber.Add(val);
                    m_listCounting.Add(0);
                }

                m_fFirstTime = 0.5f / m_listNumber[0];

                // An empty label parses as "0" instead of being handed to int.Parse as an empty
                // string.
                string sNowNum = comboText.text.Length > 0 ? comboText.text : "0";
                m_nCurrentTextNum = int.Parse(sNowNum);
            }
        }
    }

    /// <summary>
    /// A negative value clears the text and all counters and returns false. A zero or positive
    /// value restarts NowValue at 0 and sets MaxValue, with a step of MaxValue / 10, at least 1,
    /// and returns true. For example, 25 gives a step of 2, and the 13th tick reaches 26, which is
    /// clamped to 25. For 0, NowValue already equals MaxValue, so nothing counts.
    /// </summary>
    bool IsPossibleToStart(int val)
    {
        m_fTextScrollingTime = 0f;
        m_listNumber.Clear();

        if (val < 0)
        {
            comboText.text = string.Empty;
            comboTextBG.text = string.Empty;
            MaxValue = 0;
            NowValue = 0;
            plusValue = 0;
            playing = false;
            m_bPlayTextAni = false;
            m_nPreNum = 0;
            m_nCurNum = 0;
        }
        else
        {
            NowValue = 0;
            MaxValue = val;
            plusValue = (int)((MaxValue - NowValue) / DevisionVal);
            if (plusValue <= 0)
                plusValue = 1;
            playing = true;
            m_bPlayTextAni = true;
            m_nCurNum = val;
            m_nPreNum = m_nCurNum - m_nPreNum;
        }
        return playing;
    }

    /// <summary>
    /// Sets the labels to a single space, clears the sign and applies the colour for attri.
    /// </summary>
    public void Init(string attri)
    {
        m_strPlusMinus = string.Empty;
        comboText.text = " ";
        comboTextBG.text = " ";

        plusValue = 0;

        setAttribute(attri);
    }

    /// <summary>
    /// A non-positive value leaves the text in place and hides it after 0.5 seconds. A positive
    /// value restarts the legacy animation from the beginning by stopping it before playing it.
    /// </summary>
    public void StartBounce(int val)
    {
        CurrentPos = this.gameObject.transform.position;
        CurrentScale = this.gameObject.transform.localScale;

        if (val <= 0)
        {
            m_bHideTime = true;
            m_fHideTime = 0.5f;
            m_fCurrentHideTime = 0f;
        }
        else
        {
            if (IsPossibleToStart(val))
            {
                m_bStartTextScrolling = true;

                animation.Stop();
                animation.Play();
            }
        }
    }

    /// <summary>
    /// Flies up 70 units from mpos and back over 0.4 seconds while the scale grows by 1 over 0.2
    /// seconds. Random digits replace the count until LoopEnd fires at the end of the path.
    /// </summary>
    public void Start_BounceAni(int val)
    {
        backPos = this.gameObject.transform.position;

        if (IsPossibleToStart(val))
        {
            AniType = ANITYPE.BOUNCE;
            comboMovePath[0] = new Vector3(mpos.x, mpos.y, mpos.z);
            comboMovePath[1] = new Vector3(mpos.x, mpos.y + 70, mpos.z);
            comboMovePath[2] = new Vector3(mpos.x, mpos.y, mpos.z);

            iTween.MoveTo(gameObject, iTween.Hash("path", comboMovePath, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none,
                   "oncomplete", "LoopEnd"));
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(mvec.x + 1, mvec.y + 1, 1),
                   "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none));

            IsRamdomTxt = true;
        }
    }

    public void Start_BounceAni2(int val)
    {
        backPos = this.gameObject.transform.position;

        if (IsPossibleToStart(val))
        {
            m_bStartTextScrolling = true;

            animation.Stop();
            animation.Play();
        }
    }

    /// <summary>
    /// iTween calls this by name when a tween completes. It stops every tween on the object,
    /// restores backPos and mvec, and writes the exact final value. Of the types that reach this
    /// method, only BOUNCEOUTFAIDOUT reserves a reset.
    /// </summary>
    void LoopEnd()
    {
        iTween.Stop(gameObject);
        this.gameObject.transform.position = backPos;
        this.gameObject.transform.localScale = mvec;

        IsRamdomTxt = false;

        NowValue = MaxValue;
        comboText.text = m_strPlusMinus + MaxValue;
        comboTextBG.text = m_strPlusMinus + MaxValue;
        CheckTextResetReserve();
    }

    /// <summary>
    /// Same restore as LoopEnd, but it starts a 1-second hide timer instead of reserving a reset.
    /// </summary>
    void LoopEnd2()
    {
        iTween.Stop(gameObject);

        this.gameObject.transform.position = backPos;
        this.gameObject.transform.localScale = mvec;

         IsRamdomTxt = false;

        NowValue = MaxValue;
        m_bHideTime = true;
        m_fHideTime = 1f;
        m_fCurrentHideTime = 0f;
        comboText.text = m_strPlusMinus + MaxValue;
        comboTextBG.text = m_strPlusMinus + MaxValue;


    }

    public void HideHealText()
    {
        comboText.text = string.Empty;
        comboTextBG.text = string.Empty;
    }

    /// <summary>
    /// Grows the scale by 0.01 over 0.3 seconds with random digits shown. LoopEnd then writes the
    /// value, and because BOUNCEOUTFAIDOUT is a reset type, the text clears 0.8 seconds later.
    /// </summary>
    public void Start_BounceAniOutFaidOut(int val)
    {
        backPos = this.gameObject.transform.position;

        if (IsPossibleToStart(val))
        {
            AniType = ANITYPE.BOUNCEOUTFAIDOUT;
         
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(mvec.x + 0.01f, mvec.y + 0.01f, 1),
                   "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.none,
                   "oncomplete", "LoopEnd"));
            IsRamdomTxt = true;
        }
    }

    public void ResetDamage()
    {
        m_nDamage = 0;
    }

    /// <summary>
    /// Forces the default colour and a "-" sign, then counts up to the running total rather than to
    /// this hit alone. For example, hits of 30 and 20 without ResetDamage show -50 the second time.
    /// The hide timer starts at once with the current m_fHideTime.
    /// </summary>
    public void Start_BounceAniPlayerDamage(int val, string sAtt)
    {
        m_strPlusMinus = "-";

        setAttribute(string.Empty);

        m_nDamage += val;

        backPos = this.gameObject.transform.position;

        if (val == 0)
            m_bNoDamage = true;

        if (IsPossibleToStart(m_nDamage))
        {
            m_bStartTextScrolling = true;

            animation.Stop();
            animation.Play();

            m_bHideTime = true;
            m_fCurrentHideTime = 0f;
        }
    }

    /// <summary>
    /// "6" matches no case in setAttribute, so heal text gets the default colour with a "+" sign.
    /// </summary>
    public void Start_BounceAniPlayerHeal(int val)
    {
        m_strPlusMinus = "+";
        setAttribute("6");

        backPos = this.gameObject.transform.position;

        if (IsPossibleToStart(val))
        {
            m_bStartTextScrolling = true;

            animation.Stop();
            animation.Play();
        }
    }

    /// <summary>
    /// Like Start_BounceAniPlayerHeal, but Update begins hiding once the legacy animation finishes.
    /// </summary>
    public void Start_BounceOnecAniPlayerHeal(int val)
    {
        m_strPlusMinus = "+";
        setAttribute("6");

        backPos = this.gameObject.transform.position;

        if (IsPossibleToStart(val))
        {
            m_bOnceTextAni = true;
            m_bStartTextScrolling = true;
            animation.Stop();
            animation.Play();
        }
    }

    /// <summary>
    /// Counts in place as "now/total"; a reset is reserved when the count ends.
    /// </summary>
    public void Start_FixedPlaceFadeOutAni(int maxval, int totalval)
    {
        if (IsPossibleToStart(maxval))
        {
            AniType = ANITYPE.FIXEDPLACEFADEOUT;
            TotalValue = totalval;
        }
    }

    public void Start_FixedPlaceFadeOutAni_TotalFormat(int maxval, int totalval)
    {
        if (IsPossibleToStart(maxval))
        {
            AniType = ANITYPE.FIXEDPLACEFADEOUT;
            MaxValue = maxval;
            TotalValue = totalval;
        }
    }

	/// <summary>
	/// The path is built from the current position before the value check. It rises 10 and then 20
	/// units over comboTotaltime and ends in ComboAnimationEnd.
	/// </summary>
	public void Start_MoveInFadeOutAni(int val)
	{
		MoveAniPathSetting();

        if (IsPossibleToStart(val))
        {
            AniType = ANITYPE.MOVEINFADEOUT;
            StartiTween(comboTotaltime);
        }
	}

    /// <summary>
    /// Applies the colour for sAtt, then drifts along a random path for 1.5 seconds.
    /// </summary>
    public void Start_RandomMoveInFadeOutAni(int val, string sAtt)
    {
		setAttribute(sAtt);

        if (IsPossibleToStart(val))
        {
            AniType = ANITYPE.MOVEINFADEOUT;
            RandomMoveAniPathSetting();
            StartiTween(1.5f);
        }
    }

    /// <summary>
    /// MOVEOUTFADEOUT reserves a text reset when the count ends; the random drift lasts 1 second.
    /// </summary>
    public void Start_RandomMoveOutFadeOutAni(int val)
    {
        if (IsPossibleToStart(val))
        {
            AniType = ANITYPE.MOVEOUTFADEOUT;
            
            RandomMoveAniPathSetting();
            StartiTween(1f);
        }
    }

    public void Start_MoveOutFadeOutAni(int val)
    {
        MoveAniPathSetting();

        if (IsPossibleToStart(val))
        {
            AniType = ANITYPE.MOVEOUTFADEOUT;
            StartiTween(comboTotaltime);
        }
    }

    void BounceAniPathSetting()
    {
        comboMovePath = new Vector3[3];
        comboMovePath[0] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        comboMovePath[1] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + ComboTextHeight, this.gameObject.transform.position.z);
        comboMovePath[2] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
    }
    void MoveAniPathSetting()
    {
        comboMovePath = new Vector3[3];
        comboMovePath[0] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        comboMovePath[1] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 10, this.gameObject.transform.position.z);
        comboMovePath[2] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 20, this.gameObject.transform.position.z);
    }
    
    /// <summary>
    /// Random.Range with int arguments excludes its maximum, so each offset is 30 to 49 units and
    /// each sign is picked by a 0-or-1 roll. The last point extends the first offset by two thirds.
    /// For example, an X offset of -45 gives points at -45 and then -75.
    /// </summary>
    void RandomMoveAniPathSetting()
    {
        float RandomValueX = UnityEngine.Random.Range(30, 50);
        float RandomValueY = UnityEngine.Random.Range(30, 50);
        float ChoiceValueX = RandomValueX * ((UnityEngine.Random.Range(0, 2) == 0) ? 1 : -1);
        float ChoiceValueY = RandomValueY * ((UnityEngine.Random.Range(0, 2) == 0) ? 1 : -1);
        comboMovePath = new Vector3[3];
        comboMovePath[0] = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        comboMovePath[1] = new Vector3(this.gameObject.transform.position.x + ChoiceValueX, this.gameObject.transform.position.y + ChoiceValueY, this.gameObject.transform.position.z);
        comboMovePath[2] = new Vector3(this.gameObject.transform.position.x + ChoiceValueX + ChoiceValueX / 3 * 2, this.gameObject.transform.position.y + ChoiceValueY + ChoiceValueY / 3 * 2, this.gameObject.transform.position.z);
    }

    /// <summary>
    /// In random mode, every 0.05 seconds the leading place value of MaxValue is kept and
    /// everything below it is randomized. For example, 3456 keeps 3000 and adds 0 to 999. Values
    /// under 10 match no bucket and show 0. Otherwise the count steps every 0.03 seconds.
    /// </summary>
    void UpdateText()
    {
        if(IsRamdomTxt)
        {
            m_fTextRotateTime += Time.deltaTime;
            if(m_fTextRotateTime >= 0.05f)
            {
                m_fTextRotateTime = 0f;
                int nNum = 0;
                if (MaxValue / 10000 > 0)
                {
                    nNum += 10000 * (MaxValue / 10000);
                    nNum += UnityEngine.Random.Range(0, 10000);
                }
                else if (MaxValue / 1000 > 0)
                {
                    nNum += 1000 * (MaxValue / 1000);
                    nNum += UnityEngine.Random.Range(0, 1000);
                }
                else if (MaxValue / 100 > 0)
                {
                    nNum += 100 * (MaxValue / 100);
                    nNum += UnityEngine.Random.Range(0, 100);
                }
                else if (MaxValue / DevisionVal > 0)
                {
                    nNum += DevisionVal * (MaxValue / DevisionVal);
                    nNum += UnityEngine.Random.Range(0, DevisionVal);
                }
                comboText.text = m_strPlusMinus + nNum;
                comboTextBG.text = m_strPlusMinus + nNum;
            }
        }
        else if (playing)
        {
            m_fTextRotateTime += Time.deltaTime;
            if (m_fTextRotateTime >= 0.03f)
            {
                m_fTextRotateTime = 0f;
                if (NowValue != MaxValue)
                {
                    NowValue += plusValue;
                    // Supports a negative step by clamping from above; both directions stop
                    // playing at the target and may reserve a reset.
                    if (plusValue < 0)
                    {
                        if (NowValue <= MaxValue)
                        {
                            NowValue = MaxValue;

                            playing = false;
                            CheckTextResetReserve();
                        }
                    }
                    else
                    {
                        if (NowValue >= MaxValue)
                        {
                            NowValue = MaxValue;
                            playing = false;

                            CheckTextResetReserve();
                        }
                    }
                    string val;
                    if (AniType == ANITYPE.FIXEDPLACEFADEOUT)
                    {
                        val = NowValue + "/" + TotalValue;
                    }
                    else
                    {
                        val = NowValue + "";
                    }
                    comboText.text = m_strPlusMinus + val;
                    comboTextBG.text = m_strPlusMinus + val;
                }
                else
                {
                    // A count already at a target of 0, after a zero-damage hit, shows a bare "0"
                    // without the sign.
                    if (MaxValue == 0 && m_bNoDamage == true)
                    {
                       comboText.text = "0";
                        comboTextBG.text = "0";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only these three animation types clear their text after the delay; the others keep their
    /// final value on screen.
    /// </summary>
    void CheckTextResetReserve()
    {
        if (AniType == ANITYPE.MOVEOUTFADEOUT || AniType == ANITYPE.FIXEDPLACEFADEOUT || AniType == ANITYPE.BOUNCEOUTFAIDOUT)
        {
            TextResetReserve = true;
            NowTextResetDelayTime = 0f;
        }
    }

    /// <summary>
    /// Counts TextResetDelayTime from the moment of reservation, then blanks the labels and zeroes
    /// NowValue and MaxValue.
    /// </summary>
    void TextReset()
    {
        if (TextResetReserve)
        {
            NowTextResetDelayTime += Time.deltaTime;

            if (NowTextResetDelayTime >= TextResetDelayTime)
            {
                TextResetReserve = false;
                NowTextResetDelayTime = 0f;
                NowValue = 0;
                MaxValue = 0;
                comboText.text = string.Empty;
                comboTextBG.text = string.Empty;

            }
        }
    }

    /// <summary>
    /// Moves along comboMovePath in world space. oncompletetarget makes iTween look for
    /// ComboAnimationEnd on this same object.
    /// </summary>
    void StartiTween(float ttime)
    {
        iTween.MoveTo(gameObject, iTween.Hash("path", comboMovePath, "time", ttime, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.none
              , "islocal", false, "oncomplete", "ComboAnimationEnd", "oncompletetarget", gameObject));
    }
    /// <summary>
    /// Sets scaleup, and blanks the labels only for FIXEDPLACEFADEOUT.
    /// </summary>
    void ComboAnimationEnd()
    {
        scaleup = true;
        if (AniType == ANITYPE.FIXEDPLACEFADEOUT)
        {
            comboText.text = string.Empty;
            comboTextBG.text = string.Empty;
        }
    }

    /// <summary>
    /// Each single-letter code picks a fixed RGB triple scaled from 0–255 to 0–1. Any other string,
    /// including empty or "6", gives white. Only comboText is recoloured; comboTextBG keeps its own
    /// colour.
    /// </summary>
    public void setAttribute(string attribute)
    {
		float fRGB = 255f;

        switch(attribute)
        {
			case "F" : comboText.color = new Color(246f / fRGB, 78f / fRGB, 73f / fRGB, 1f); break;          
			case "W" : comboText.color = new Color(87f / fRGB, 206f / fRGB, 255f / fRGB, 1f); break;
			case "T" : comboText.color = new Color(115f / fRGB, 255f / fRGB, 63f / fRGB, 1f); break;
			case "L" : comboText.color = new Color(237f / fRGB, 216f / fRGB, 69f / fRGB, 1f); break;
			case "D" : comboText.color = new Color(199f / fRGB, 51f / fRGB, 254f / fRGB, 1f); break;
			default : comboText.color = new Color(255f/255f, 255f/255f, 255f/255f, 1f); break;			
        }
    }

    /// <summary>
    /// Unpacks a 0xRRGGBB integer into channels from 0 to 1 with full alpha. For example, 0x336699
    /// gives r 0.2, g 0.4 and b 0.6. All four fields are assigned before the struct is returned.
    /// </summary>
    Color HexToRGB(int pColor)
    {
        Color result;
        result.r = ((pColor & 0xff0000) >> 16) / 255.0f;
        result.g = ((pColor & 0x00ff00) >> 8) / 255.0f;
        result.b = (pColor & 0x0000ff) / 255.0f;
        result.a = 1;         
        return result;
    }
}
