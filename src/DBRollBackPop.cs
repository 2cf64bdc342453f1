/*
 * A popup kept off-screen at WaitUIPosX and shown by moving it to x 0 and playing its appear
 * animation. Its button plays the disappear animation, and 0.4 seconds later HidePop parks it
 * off-screen again and quits the application. The static instance property looks the component up
 * in the scene on first use and caches it, logging when none exists.
 */
using UnityEngine;
#pragma warning disable 219
#pragma warning disable 168

public class DBRollBackPop : MonoBehaviour
{
    public bool m_bShow = false;
    
    public GameObject MainAni;

    public UILabel Contents;
    public UILabel ContentsBG;

    public static DBRollBackPop s_instance = null;

    public static DBRollBackPop instance
    {
        get
        {
            if (null == s_instance)
            {
                //Check scene contains DBRollBackPop instance
                s_instance = FindObjectOfType(typeof(DBRollBackPop)) as DBRollBackPop;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get DBRollBackPop Manager Instance");
                }
            }
            return s_instance;
        }
    }

    public float WaitUIPosX = 3000.0f;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ClickYesBTN()
    {
        SoundManager.instance.PlaySound("ClickNormal");
        // Invoke finds HidePop by its name, so renaming that method silently stops the delayed
        // quit.
        Invoke("HidePop", 0.4f);
        MainAni.animation.Play("DisAppear_scaleMax1.1");
    }

    public void ShowPop()
    {
        m_bShow = true;
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);

        MainAni.animation.Play("Appear_scaleMax1.1");
    }

    public void HidePop()
    {
        m_bShow = false;
        transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
        Application.Quit();
    }

}
