/*
 * Popup that shows one fixed message. When it closes, it returns control either to the shop
 * inventory-extend screen or to the inventory warning, depending on the flag given to ShowPop.
 * ClickYesBTN starts the close animation, and HidePop runs 0.4 seconds later.
 */
using UnityEngine;

public class MaxInvenOverPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public bool m_bShow = false;

	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;

	private bool m_bShop = false;

	public static MaxInvenOverPop s_instance = null;
	public static MaxInvenOverPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType(typeof(MaxInvenOverPop)) as MaxInvenOverPop;
				if ( null == s_instance )
				{
					Debug.Log("Fail to get MaxInvenOverPop Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		// The 0.4 second delay lets the close animation play before HidePop moves the popup off
		// screen.
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ShowPop(bool bShop)
	{
		m_bShop = bShop;
	
		m_bShow = true;
		transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
		Contents.text = CMData.instance.GetText(92215);
		ContentsBG.text = CMData.instance.GetText(92215);
	}
	
	public ShopInvenExtendControl InvenExtendCon;
	public InventoryWarringPop InvenWarningCon;
	public float WaitUIPosX = 3000;
	
	public void HidePop()
	{
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX, transform.localPosition.y, transform.localPosition.z);
		
		// m_bShop selects who resumes. True calls ClickBack on InvenExtendCon, and false calls
		// SetInventoryWarring on InvenWarningCon, so the matching reference must be assigned.
		if(m_bShop)
		{
			InvenExtendCon.ClickBack();
		}
		else
		{
			InvenWarningCon.SetInventoryWarring();
		}
		
	}
}
