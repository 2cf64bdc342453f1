/*
 * Drives one error popup, found once through FindObjectOfType and cached. It is shown by moving it
 * to x 0 and playing the appear animation, and hidden by moving it to WaitUIPosX. ShowPopup offers
 * Retry and Cancel over the first message, while ShowPop2 offers OK over one of five messages
 * picked by a state code. A button click stores the matching callback name and plays the disappear
 * animation. After 0.4 seconds HidePop moves the popup away and sends that name to the target
 * object.
 */
using UnityEngine;

public class ErrorPopup : MonoBehaviour
{
    public float WaitUIPosX = 3000;

    /// <summary>
    /// True from a Show call until HidePop runs.
    /// </summary>
    public bool            m_bShow = false;

    public GameObject MainAni;

    public UILabel Contents;
    public UILabel ContentsBG;

    public UILabel Contents1;
    public UILabel ContentsBG1;

    public UILabel Contents2;
    public UILabel ContentsBG2;

    public UILabel Contents3;
    public UILabel ContentsBG3;

    public UILabel Contents4;
    public UILabel ContentsBG4;

    public UILabel Contents5;
    public UILabel ContentsBG5;

    /// <summary>
    /// The target and the callback names persist between shows: ShowPopup sets only the retry and
    /// cancel names and ShowPop2 only the OK name, so each keeps its last value until overwritten.
    /// </summary>
    GameObject mFunctionTarget = null;
    string mFunctionName_Retry = "";
    string mFunctionName_Cancel = "";
    string mFunctionName_OK = "";
    string mReturnFunctionName = "";

    public GameObject btn_OK;
    public GameObject btn_Cancel;
    public GameObject btn_Retry;

    private bool m_bShop = false;

    private static ErrorPopup s_instance = null;
    public static ErrorPopup instance
    {
        get
        {
            // Looked up lazily; when no ErrorPopup exists in the scene this logs and returns null,
            // and the lookup is tried again on the next access.
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(ErrorPopup)) as ErrorPopup;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get ErrorPopup Manager Instance");
                }
            }
            return s_instance;
        }
    }

    void Awake()
    {
        // Every button and message starts hidden, so only what a Show call turns on becomes
        // visible.
        btn_OK.SetActiveRecursively(false);
        btn_Cancel.SetActiveRecursively(false);
        btn_Retry.SetActiveRecursively(false);

        ClearText();

    }

    void ClearText()
    {
        Contents.gameObject.SetActiveRecursively(false);
        ContentsBG.gameObject.SetActiveRecursively(false);
        Contents1.gameObject.SetActiveRecursively(false);
        ContentsBG1.gameObject.SetActiveRecursively(false);
        Contents2.gameObject.SetActiveRecursively(false);
        ContentsBG2.gameObject.SetActiveRecursively(false);
        Contents3.gameObject.SetActiveRecursively(false);
        ContentsBG3.gameObject.SetActiveRecursively(false);
        Contents4.gameObject.SetActiveRecursively(false);
        ContentsBG4.gameObject.SetActiveRecursively(false);
        Contents5.gameObject.SetActiveRecursively(false);
        ContentsBG5.gameObject.SetActiveRecursively(false);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickCancel()
    {
        mReturnFunctionName = mFunctionName_Cancel;

        // The click only picks which callback HidePop sends; the 0.4 second delay lets the
        // disappear animation play before the popup is moved away.
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void ClickOK()
    {
        mReturnFunctionName = mFunctionName_OK;

        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void ClickRetry()
    {
        mReturnFunctionName = mFunctionName_Retry;

        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }
    

    public void ShowPopup(GameObject ftarget, string fname_retry, string fname_cancel)
    {
        m_bShow = true;
        // Only x changes; y and z keep their placed values.
        this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
        mFunctionTarget = ftarget;
        mFunctionName_Retry = fname_retry;
        mFunctionName_Cancel = fname_cancel;
        // ClearText runs first so a message left from an earlier show does not stay visible.
        ClearText();
        Contents.gameObject.SetActiveRecursively(true);
        ContentsBG.gameObject.SetActiveRecursively(true);
        btn_OK.SetActiveRecursively(false);
        btn_Cancel.SetActiveRecursively(true);
        btn_Retry.SetActiveRecursively(true);

    }

    public void ShowPop2(string sState, GameObject ftarget, string fname_OK)
    {
        m_bShow = true;
        this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
        MainAni.animation.Play("Appear_scaleMax1.1");
        mFunctionTarget = ftarget;
        mFunctionName_OK = fname_OK;
        ClearText();
        btn_OK.SetActiveRecursively(true);
        btn_Cancel.SetActiveRecursively(false);
        btn_Retry.SetActiveRecursively(false);

        // Picks one message pair: "NoCard" gives set 1, "C" set 3, "H" set 4, "I" set 5, and
        // anything else, null included, set 2.
        switch (sState)
        {
            case "NoCard":
                Contents1.gameObject.SetActiveRecursively(true);
                ContentsBG1.gameObject.SetActiveRecursively(true);

                break;
            case "C":
                Contents3.gameObject.SetActiveRecursively(true);
                ContentsBG3.gameObject.SetActiveRecursively(true);
                break;
            case "H":
                Contents4.gameObject.SetActiveRecursively(true);
                ContentsBG4.gameObject.SetActiveRecursively(true);
                break;
            case "I":
                Contents5.gameObject.SetActiveRecursively(true);
                ContentsBG5.gameObject.SetActiveRecursively(true);
                break;
            default:
                Contents2.gameObject.SetActiveRecursively(true);
                ContentsBG2.gameObject.SetActiveRecursively(true);
                break;
        }
    }

    public void HidePop()
    {
        m_bShow = false;
        this.transform.localPosition = new Vector3(WaitUIPosX, this.transform.localPosition.y, this.transform.localPosition.z);

        // No message is sent without a target or with an empty chosen name; SendMessage passes no
        // argument, so the receiving method takes none.
        if (mFunctionTarget != null && mReturnFunctionName != "")
            mFunctionTarget.SendMessage(mReturnFunctionName);
    }

}
