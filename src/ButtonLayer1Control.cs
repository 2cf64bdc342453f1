/*
 * Shows a button's title and an optional alarm badge, and on click forwards a stored method name
 * and parameter to a target object through SendMessage. SettingBtnInfo must run first, since
 * ClickMe does nothing until a target and a non-empty name are stored.
 */
using UnityEngine;

public class ButtonLayer1Control : MonoBehaviour {

    public UILabel Label;

    public GameObject NumAlram;
    public UILabel Text_Alram;

    private GameObject mFunctionTarget = null;
    private string mFunctionName = "";
    private object mFunctionParam = null;

	// Use this for initialization
	void Start () {
        // The badge starts hidden; SettingBtnInfo with isusealram false hides it again.
        NumAlram.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetText(string msg)
    {
        Label.text = msg;
    }

    public void SettingBtnInfo(string titletxt, bool isusealram, string alramtxt, GameObject ftarget, string fname, object fparam)
    {
        mFunctionTarget = ftarget;
        mFunctionName = fname;
        mFunctionParam = fparam;

        Label.text = titletxt;
        if (isusealram)
        {
            // Places the badge right of the label at the label's x plus half its scaled width plus
            // 50, e.g. x 100, relative width 2, scale 40 gives 100 + 40 + 50 = 190; y is kept and
            // z is set to 0.
            NumAlram.transform.localPosition = new Vector3(Label.gameObject.transform.localPosition.x + (Label.relativeSize.x * Label.gameObject.transform.localScale.x / 2 + 50), NumAlram.transform.localPosition.y, 0);
            Text_Alram.text = alramtxt;
        }
        else
        {
            NumAlram.gameObject.SetActiveRecursively(false);
        }
    }

    private void ClickMe()
    {
        if (mFunctionTarget != null && mFunctionName != "")
        {
            SoundManager.instance.PlaySound("ClickNormal", false);
            mFunctionTarget.SendMessage(mFunctionName, mFunctionParam); 
        }
    }
}
