/*
 * Shows the player's HP as a gauge with a number, clamps every change into the range 0 to total,
 * and shakes the object when hit. SetHPInfo must run first to give the gauge its total and size.
 * After that, SetHP sets an absolute value and Hit applies a signed change, and both drive the
 * shared gageBar.
 */
using UnityEngine;
using System;

public class battle_MyHP : MonoBehaviour {
    public gageBar          mHPGageBar;
    public battle_EffectText    mHPvalueText;
    public battle_EffectText    mHPDamage;
    private int reserveDamage;
    public tk2dAnimatedSprite   mEffectGetHP;
    
    private Vector3 mMyObjectPos;
    
    private int mTotalVal   =new int();
    private int mMaxVal     =new int();
    private int mNowVal     =new int();
    private int mPlusVal   = new int();
    private bool IsPlay    = new bool();

    /// <summary>
    /// Hides the HP-gain sprite once its animation stops; IsPlay is set by an animated SetHP and by
    /// Hit.
    /// </summary>
    void Update()
    {
        if (mEffectGetHP.gameObject.active && IsPlay)
        {
            if(!mEffectGetHP.isPlaying())
            {
                mEffectGetHP.gameObject.active = false;
            }
        }
    }
    
    /// <summary>
    /// Clears the stored values and empties the gauge without animation; SetHP(0) then shows 0
    /// without the gain effect.
    /// </summary>
    public void Reset() {
        mTotalVal   = 0;
        mMaxVal     = 0;
        mNowVal     = 0;
        
        mHPGageBar.SetBarValue_NoAni(0);
        mHPDamage.Init("6");

        SetHP(mMaxVal, false);
    }

    public void SetHPInfo(Vector3 startpos, float gagebarwidth, float gagebarheight, int totalval) {
        mTotalVal   = totalval;
        mMaxVal     = 0;
        mNowVal     = 0;

        mHPGageBar.Init(mTotalVal, true, 6, gagebarwidth, gagebarheight);
        
        SetHP(mMaxVal, false);
    }    

    /// <summary>
    /// Negative values become 0 and values above the total become the total; for example, total 500
    /// and val 620 gives 500. Animated calls also play the gain sprite.
    /// </summary>
    public void SetHP(int val, bool ani) {
        mMaxVal = val;
        if (val < 0) {
            if (mMaxVal <= 0) {
                mMaxVal = 0;
            }
        }
        else {
            if (mMaxVal >= mTotalVal) {
                mMaxVal = mTotalVal;
            }
        }


        if (ani)
        {
            mHPGageBar.SetBarValue(mMaxVal);
            mEffectGetHP.gameObject.active = true;
            mEffectGetHP.Play();
            IsPlay = true;
        }
        else { mHPGageBar.SetBarValue_NoAni(mMaxVal); }
    }

    /// <summary>
    /// Takes a boxed int as a signed change, where a negative value lowers HP. The object moves
    /// through six random points within 5 units of its current position over 0.3 s, and EndMove
    /// puts it back. The HP is clamped as in SetHP (for example, 30 − 50 gives 0), and the signed
    /// amount is shown as bouncing text.
    /// </summary>
    private void Hit(System.Object val) {
        IsPlay = true;
        int tempVal = (int)val;
        float xValue = 5;
        mMyObjectPos = gameObject.transform.position;
        Vector3[] tempPos = new Vector3[6];
        float x = 0;
        float y = 0;
        x = UnityEngine.Random.Range(mMyObjectPos.x - xValue, mMyObjectPos.x);
        y = UnityEngine.Random.Range(mMyObjectPos.y, mMyObjectPos.y + xValue);
        tempPos[0] = new Vector3(x, y, mMyObjectPos.z);

        x = UnityEngine.Random.Range(mMyObjectPos.x, mMyObjectPos.x + xValue);
        y = UnityEngine.Random.Range(mMyObjectPos.y, mMyObjectPos.y + xValue);
        tempPos[1] = new Vector3(x, y, mMyObjectPos.z);

        x = UnityEngine.Random.Range(mMyObjectPos.x - xValue, mMyObjectPos.x);
        y = UnityEngine.Random.Range(mMyObjectPos.y - xValue, mMyObjectPos.y);
        tempPos[2] = new Vector3(x, y, mMyObjectPos.z);

        x = UnityEngine.Random.Range(mMyObjectPos.x, mMyObjectPos.x + xValue);
        y = UnityEngine.Random.Range(mMyObjectPos.y, mMyObjectPos.y + xValue);
        tempPos[3] = new Vector3(x, y, mMyObjectPos.z);

        x = UnityEngine.Random.Range(mMyObjectPos.x, mMyObjectPos.x + xValue);
        y = UnityEngine.Random.Range(mMyObjectPos.y - xValue, mMyObjectPos.y);
        tempPos[4] = new Vector3(x, y, mMyObjectPos.z);

        x = UnityEngine.Random.Range(mMyObjectPos.x - xValue, mMyObjectPos.x);
        y = UnityEngine.Random.Range(mMyObjectPos.y, mMyObjectPos.y + xValue);
        tempPos[5] = new Vector3(x, y, mMyObjectPos.z);

        iTween.MoveTo(gameObject, iTween.Hash("path", tempPos,
                     "time", 0.3f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
                     "oncomplete", "EndMove"));

        mMaxVal += tempVal;
        if (tempVal < 0) {
            if (mMaxVal <= 0) {
                mMaxVal = 0;
            }
        }
        else {
            if (mMaxVal >= mTotalVal) {
                mMaxVal = mTotalVal;
            }
        }

        mHPGageBar.SetBarValue(mMaxVal);
        mHPDamage.Start_BounceAniOutFaidOut(tempVal);

    }

    
    
    private void EndMove()
    {
        gameObject.transform.position = mMyObjectPos;
    }
}
