/*
 * Draws a horizontal gauge whose width is proportional to value/total, with an optional
 * "now/total" label that counts toward the target. Init must run first to set the total, width and
 * color. After that, SetBarValue scales the bar with iTween while Update steps the label, and
 * SetBarValue_NoAni snaps both at once.
 */
using UnityEngine;

public class gageBar : MonoBehaviour {
    private const int   mDevisionVal    = 30;
    private const float mAniDelayTime   = 0.5f;

    public UISlicedSprite          scr_gageBar;
    public UISlicedSprite scr_gageBarBG;
    public tk2dTextMesh         scr_text;
    
    public battle_EffectText    scr_textEffect;
    
    private int mTotalVal   = new int();
    private int mMaxVal     = new int();
    private int mNowVal     = new int();
    private int mPlusVal    = new int();
    private bool IsPlay     = new bool();
    private bool mShowTxt   = new bool();

    
    private int mAttribute = new int();
    private float mGageBarWidth = new float();
    private float mGageBarHeight = new float();
    private float mNowAniDelayTime = new float();

    void Start() {

    }

    
    /// <summary>
    /// Starts the gauge full, with now and target both equal to the total; the background is made
    /// 20 units wider than the bar.
    /// </summary>
    public void Init(int max, bool showTxt, int attri, float width, float height) {
        mMaxVal                 = max;
        mNowVal                 = max;
        mTotalVal               = max;
        mShowTxt                = showTxt;
        
        if (mShowTxt == true)
        {
            scr_text.gameObject.active  = true;
            scr_text.text = mNowVal + "/" + mTotalVal;
            scr_text.Commit();
        }
        else {
            scr_text.gameObject.active = false;
        
        }
        
        mAttribute              = attri;
        AttributeSetting(attri);

        mGageBarWidth           = width;
        mGageBarHeight          = height;

        scr_gageBar.transform.localScale        = new Vector3(mGageBarWidth, 
                                                            scr_gageBar.transform.localScale.y, 
                                                            1);
        scr_gageBarBG.transform.localScale      = new Vector3(mGageBarWidth + 20, 
                                                            scr_gageBarBG.transform.localScale.y, 
                                                            1);

        IsPlay                  = false;
    }    

    /// <summary>
    /// The label step is a twentieth of the gap, at least 1 in size: from 1000 to 500 it moves −25
    /// per frame over 20 frames, while from 100 to 110 the integer 10/20 is 0, so the step becomes
    /// +1. The bar's x scale is value × width / total: total 1000, width 200 and value 500 give
    /// 100, reached over one second.
    /// </summary>
    public void SetBarValue(int max) { 
        mMaxVal                 = max;
        mPlusVal                = (mMaxVal - mNowVal) / 20;
        if (mPlusVal == 0)
            mPlusVal            = (mMaxVal > mNowVal) ? 1 : -1;

        float tempVal = (mMaxVal) / (mTotalVal / mGageBarWidth);
        iTween.ScaleTo(scr_gageBar.gameObject, new Vector3(tempVal, scr_gageBar.gameObject.transform.localScale.y, 1), 1f);
        IsPlay                  = true;
    }    
    public void SetBarValue_NoAni(int max) {
        mMaxVal                 = max;
        mNowVal                 = max;

        float gageVal = 0;
        // A zero value skips the division, so the scale stays 0 even when the total is also 0,
        // where the float 0/0 would give NaN.
        if (mMaxVal != 0)
            gageVal = (mMaxVal) / (mTotalVal / mGageBarWidth); 
        scr_gageBar.gameObject.transform.localScale = new Vector3(gageVal, scr_gageBar.gameObject.transform.localScale.y, 1);

        if (mShowTxt)
        {
            scr_text.gameObject.active = true;

            scr_text.text = mNowVal + "/" + mTotalVal;
            scr_text.Commit();
        }
        else {
            scr_text.gameObject.active = false;
        }
    }

    void Update() {
        BarAnimation();
    }
    /// <summary>
    /// Advances only while a label is shown, and the label stops exactly on the target in either
    /// direction.
    /// </summary>
    private void BarAnimation() {
        if (mNowVal != mMaxVal && mShowTxt) {
            mNowVal             += mPlusVal;

            if (mPlusVal > 0) {
                if (mNowVal >= mMaxVal) {
                    mNowVal     = mMaxVal;
                    IsPlay      = false;
                }
            }
            else {
                if (mNowVal <= mMaxVal) {
                    mNowVal     = mMaxVal;
                    IsPlay      = false;
                }
            }
            scr_text.text = mNowVal + "/" + mTotalVal;
            scr_text.Commit();
        }
    }

    /// <summary>
    /// Codes 1 to 6 pick a fixed bar color; any other code leaves the color unchanged.
    /// </summary>
    private void AttributeSetting(int attribute) {
        switch (attribute) {
            case 1:
                scr_gageBar.color   = HexToRGB(0xff0000);
                break;

            case 2:
                scr_gageBar.color   = HexToRGB(0x00b211);
                break;

            case 3:
                scr_gageBar.color   = HexToRGB(0x43c3ff);
                break;

            case 4:
                scr_gageBar.color   = HexToRGB(0xff6c00);
                break;
            case 5:
                scr_gageBar.color   = HexToRGB(0x7e00ff);
                break;

            case 6:
                scr_gageBar.color   = HexToRGB(0xff74e0);
                break;
        }
    }

    /// <summary>
    /// For example, 0xff6c00 gives r 1, g 108/255 ≈ 0.42, b 0 and alpha 1.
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
