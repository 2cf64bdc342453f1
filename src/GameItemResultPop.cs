/*
 * Shows a one-button result popup whose message depends on a state code, then slides it off-screen
 * and deactivates it once its closing animation has played. ShowPop puts the same text in the main
 * label and its BG twin, activates the object, moves it to x 0 and plays the appear clip.
 * ClickYesBTN plays the disappear clip and schedules HidePop 0.4 s later.
 */
using UnityEngine;

public class GameItemResultPop : MonoBehaviour
{
	public bool		m_bShow = false;

	public GameObject	 MainAni;

	public UILabel Contents;
	public UILabel ContentsBG;

    //화면 밖 UI 좌표
	public float WaitUIPosX = 750;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		// Invoke finds HidePop by its string name, so renaming that method stops the popup from
		// closing; the 0.4 s delay lets the disappear clip run before the object moves away.
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
	}

	public void ShowPop(int nCrystal, string sState)
	{
		// "W" and "R" show the same text; any other code, including null, falls through to the
		// crystal branch.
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
			// Example: nCrystal 50 becomes "50" inside text 90107, and that string fills the
			// format slot of text 92090.
			string strCrystal = string.Format(CMData.instance.GetText(90107), nCrystal.ToString());			
			Contents.text = string.Format(CMData.instance.GetText(92090), strCrystal);
			ContentsBG.text = string.Format(CMData.instance.GetText(92090), strCrystal);
		}

		m_bShow = true;
		this.gameObject.SetActiveRecursively(true);
		transform.position = new Vector3(0, transform.position.y, transform.position.z);		
		MainAni.animation.Play("Appear_scaleMax1.1");
	}

	public void HidePop()
	{
		m_bShow = false;
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		gameObject.SetActiveRecursively(false);
	}
}
