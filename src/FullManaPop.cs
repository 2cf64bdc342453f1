/*
 * Shows a popup with one fixed message and parks it off screen when it closes. ShowPop moves it to
 * x 0 and plays the appear animation. HidePop and BTN_OK play the disappear animation and park it
 * at WaitUIPosX 0.4 s later. BTN_OK then also calls ManaRecuCon.ClickBack, and m_bShow tells
 * callers whether it is open.
 */
using UnityEngine;

public class FullManaPop : MonoBehaviour 
{

	public UILabel Contents;
	public UILabel ContentsBG;
	
	public GameObject	MainAni;
	
	public float	WaitUIPosX = 750;
	
	public bool m_bShow = false;
	
	public ShopManaRecuControl ManaRecuCon;
	
	
	void Start() 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void ShowPop()
	{
		m_bShow = true;
		transform.position = new Vector3( 0.0f, transform.position.y,transform.position.z );
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		Contents.text = CMData.instance.GetText( 92119 );
		ContentsBG.text = Contents.text;
	}	
	
	public void HidePop()
	{
		m_bShow = false;
		Invoke("HideStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}	
	
	void HideStart()
	{
		transform.localPosition = new Vector3( WaitUIPosX, transform.localPosition.y,transform.localPosition.z );
	}	
	
	public void BTN_OK()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		m_bShow = false;
		// The 0.4 s delay lets the disappear animation play before the popup is moved away and the
		// back action runs.
		Invoke("ClickOKStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	void ClickOKStart()
	{
		transform.localPosition = new Vector3( WaitUIPosX, transform.localPosition.y,transform.localPosition.z );
		ManaRecuCon.ClickBack();
	}	
}
