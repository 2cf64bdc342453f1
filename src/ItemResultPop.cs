/*
 * Shows a one-button result popup whose message depends on a state code. It is shown and hidden
 * only by moving its transform between x 0 and WaitUIPosX; this class never deactivates the
 * GameObject. ClickYesBTN plays the disappear clip and calls HidePop by name 0.4 s later.
 */
using UnityEngine;

public class ItemResultPop : MonoBehaviour
{
	public bool		m_bShow = false;

	public GameObject	 MainAni;

	public UILabel 	Contents;
	public UILabel 	ContentsBG;

	//화면 밖 UI 좌표
	public float	WaitUIPosX = 750;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");		
	}

	public void ShowPop(int nCrystal, string sState)
	{
		// "W" and "R" share text 92289; an unknown or null state falls through to the crystal
		// message.
		if (sState == "W")
		{
			Contents.text = CMData.instance.GetText(92289);
			ContentsBG.text = CMData.instance.GetText(92289);
		}
		else if (sState == "R")
		{
			Contents.text = CMData.instance.GetText(92289);
			ContentsBG.text = CMData.instance.GetText(92289);
		}
		else if (sState == "F")
		{
			Contents.text = CMData.instance.GetText(92092);
			ContentsBG.text = CMData.instance.GetText(92092);
		}
		else if (sState == "C")
		{
			Contents.text = CMData.instance.GetText(92091);
			ContentsBG.text = CMData.instance.GetText(92091);
		}
		else
		{
			// Example: nCrystal 120 becomes "120" inside text 90107, and that string fills the
			// placeholder of text 92090.
			string strCrystal = string.Format(CMData.instance.GetText(90107), nCrystal.ToString());			
			Contents.text = string.Format(CMData.instance.GetText(92090), strCrystal);
			ContentsBG.text = string.Format(CMData.instance.GetText(92090), strCrystal);
		}

		m_bShow = true;
		transform.position = new Vector3(0, transform.position.y, transform.position.z);		
		MainAni.animation.Play("Appear_scaleMax1.1");
	}

	public void HidePop()
	{
		m_bShow = false;
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
	}
}
