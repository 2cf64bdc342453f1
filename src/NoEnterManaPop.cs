/*
 * Slides a fixed-text popup in to x = 0 and, after its disappear animation, back out to
 * WaitUIPosX; m_bShow tracks visibility. Dismissing with BTN_OK also calls QuestCon.ClickBack once
 * the popup is out of view.
 */
using UnityEngine;

public class NoEnterManaPop : MonoBehaviour {

	public UILabel Contents;
	public UILabel ContentsBG;
	public GameObject MainAni;

	public float WaitUIPosX = 750;

	/// <summary>
	/// Set true on show and false as soon as a hide starts, before the 0.4 s delayed move off
	/// screen.
	/// </summary>
	public bool m_bShow = false;

	public QuestPanelContol QuestCon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowPop ()
	{
		m_bShow = true;
		transform.localPosition = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);

		MainAni.animation.Play ("Appear_scaleMax1.1");

		Contents.text = CMData.instance.GetText (92120);
		ContentsBG.text = Contents.text;
	}

	public void HidePop ()
	{
		m_bShow = false;
		Invoke ("HideStart", 0.4f);

		MainAni.animation.Play ("DisAppear_scaleMax1.1");
	}
	
	void HideStart ()
	{
		transform.localPosition = new Vector3 (WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
	}

	public void BTN_OK ()
	{
		SoundManager.instance.PlaySound ("ClickNormal", false);
		m_bShow = false;
		Invoke ("ClickOKStart", 0.4f);

		MainAni.animation.Play ("DisAppear_scaleMax1.1");
	}

	void ClickOKStart ()
	{
		transform.position = new Vector3 (WaitUIPosX, transform.position.y, transform.position.z);
		QuestCon.ClickBack ();
	}
}
