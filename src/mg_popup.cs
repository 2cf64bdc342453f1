/*
 * Shows and hides a single popup window: a background sprite scaled to a requested size, a title
 * and a contents label, and zero, one or two buttons placed below from the background's scale.
 * Each draw method activates the popup hierarchy, calls setPopupBox to place the box and set its
 * text, then lays out the buttons with useButton or hides them with disuseButton. Start has to run
 * before any draw call, because it caches the child sprites and labels those calls use and leaves
 * the popup hidden. ButtonEvent and erasePopupMessage hide it again.
 */
using UnityEngine;

public class mg_popup : MonoBehaviour {
	
	public GameObject uiPopup;
	public GameObject Button_OK;
	public GameObject Button_NO;
	
	UILabel textTitle;
	UILabel textContents;
	UISlicedSprite sptBG;
	UISlicedSprite sptButtonOK;
	UISlicedSprite sptButtonNO;
		
	private static mg_popup instance;
	/// <summary>
	/// Returns the cached instance, or, while none is cached, the first mg_popup found in the
	/// scene.
	/// </summary>
	public static mg_popup Instance {
		get {
			if(instance==null)
				instance = (mg_popup)FindObjectOfType(typeof(mg_popup));
			
			return instance;
		}
	}
		
	public void Start()
	{
		// Only the registered mg_popup, or the first to start if none is registered, becomes the
		// instance; others return before looking up their child objects.
		if(instance != null && instance != this) return;
		instance = this;
		
		sptBG = uiPopup.transform.Find("bg_popup").GetComponent<UISlicedSprite>();
		sptButtonOK = Button_OK.transform.Find("sprite").GetComponent<UISlicedSprite>();
		sptButtonNO = Button_NO.transform.Find("sprite").GetComponent<UISlicedSprite>();
		
		textTitle = uiPopup.transform.Find("lbl_title").GetComponent<UILabel>();
		textContents = uiPopup.transform.Find("lbl_contents").GetComponent<UILabel>();
	
		// The popup stays hidden until a draw method activates it.
		uiPopup.SetActiveRecursively(false);
		uiPopup.active = false;
	}
	
	/// <summary>
	/// The button layout is read back from the background scale that setPopupBox has just set, so
	/// that call has to come first.
	/// </summary>
	public void drawPopupMessage_OK(Vector3 startVec, float width, float height, string popupTitle, string popupContents, bool scroll)
	{
		uiPopup.SetActiveRecursively(true);
		uiPopup.active = true;
		
		setPopupBox(startVec, width, height, popupTitle, popupContents);
		useButton(0, sptBG.transform.localScale.x, sptBG.transform.localScale.y);
	}
	
	public void drawPopupMessage_OKNO(Vector3 startVec, float width, float height, string popupTitle, string popupContents, bool scroll)
	{
		uiPopup.SetActiveRecursively(true);
		uiPopup.active = true;

		setPopupBox(startVec, width, height, popupTitle, popupContents);
		useButton(1, sptBG.transform.localScale.x, sptBG.transform.localScale.y);
	}
	
	public void drawPopup_SkillUse(string popupTitle, string popupContents)
	{
		uiPopup.SetActiveRecursively(true);
		uiPopup.active = true;
		
		// On a 960x640 screen this places the box at y -320, 480 wide and 160 tall.
		float startY = -(Screen.width/3f);
		Vector3 		startVec 		= new Vector3(0, startY, -30);
		float			width			= Screen.width/2f;
		float			height			= Screen.height/4f;
		
		setPopupBox(startVec, width, height, popupTitle, popupContents);
		useButton(1, sptBG.transform.localScale.x, sptBG.transform.localScale.y);
	}
	
	public void drawPopup_SkilInfo(string popupTitle, string popupContents)
	{
		uiPopup.SetActiveRecursively(true);
		uiPopup.active = true;
		
		// The box has the same size as the skill-use popup, but it sits above the centre and has
		// no buttons.
		float startY = Screen.width/3f;
		Vector3 		startVec 		= new Vector3(0, startY, -30);
		float			width			= Screen.width/2f;
		float			height			= Screen.height/4f;
		
		setPopupBox(startVec, width, height, popupTitle, popupContents);
		disuseButton(Button_OK);
		disuseButton(Button_NO);
	}
	
	public void drawPopupMessage_Window(Vector3 startVec, float width, float height, string popupTitle, string popupContents, bool scroll)
	{
		uiPopup.SetActiveRecursively(true);
		uiPopup.active = true;

		setPopupBox(startVec, width, height, popupTitle, popupContents);
		disuseButton(Button_OK);
		disuseButton(Button_NO);
	}
	
	public void erasePopupMessage()
	{
		uiPopup.SetActiveRecursively(false);
		uiPopup.active = false;
	}
	
	/// <summary>
	/// Type 0 gives one OK button, half the box width and centred. Type 1 puts OK on the left and
	/// NO on the right, each a quarter of the width, at x -width/4 and +width/4. Any other value
	/// reactivates OK without moving it.
	/// </summary>
	void useButton(int buttonType, float width, float height)
	{
		Button_OK.SetActiveRecursively(true);
		Button_OK.active = true;
		
		float btnPosX, btnPosY;
		
		switch(buttonType)
		{
			case 0:
				Button_NO.SetActiveRecursively(false);
				Button_NO.active = false;
				float btnScaleX = width / 2;
				float btnScaleY = height / 6;
				
				btnPosX = 0;
				// With height 160 the button is about 26.67 tall at y about -133.33.
				btnPosY = -(height - btnScaleY);
				
				Button_OK.transform.localPosition = new Vector3(btnPosX, btnPosY, 0);
				sptButtonOK.transform.localScale = new Vector3(btnScaleX, btnScaleY, 1);
				
				// The collider is sized to the sprite's scale, so the clickable area follows the
				// visible button.
				Button_OK.GetComponent<BoxCollider>().size = sptButtonOK.transform.localScale;
				break;
				
			case 1:
				Button_NO.SetActiveRecursively(true);
				Button_NO.active = true;
				
				btnScaleX = width / 4;
				btnScaleY = height / 6;
				
				btnPosX = 0 - (width / 4);
				btnPosY = -(height - btnScaleY);
				
				float btnScaleX2 = width / 4;
				float btnScaleY2 = height / 6;
				
				float btnPosX2 = 0 + (width / 4);
				float btnPosY2 = -(height - btnScaleY2);
				
				Button_OK.transform.localPosition = new Vector3(btnPosX, btnPosY, 0);
				sptButtonOK.transform.localScale = new Vector3(btnScaleX, btnScaleY, 1);
				
				Button_OK.GetComponent<BoxCollider>().size = sptButtonOK.transform.localScale;
				
				Button_NO.transform.localPosition = new Vector3(btnPosX2, btnPosY2, 0);
				sptButtonNO.transform.localScale = new Vector3(btnScaleX2, btnScaleY2, 1);
				
				Button_NO.GetComponent<BoxCollider>().size = sptButtonNO.transform.localScale;
				
				break;
		
		}
	}
	

	void disuseButton(GameObject btn)
	{
		btn.SetActiveRecursively(false);
		btn.active = false;
	}
	
	void setPopupBox(Vector3 startVec, float width, float height, string popupTitle, string popupContents)
	{		
		// The parent carries the position and the background stays at the parent's origin, so the
		// labels and buttons are placed relative to startVec.
		sptBG.transform.parent.transform.localPosition 	= startVec;
		sptBG.transform.localPosition						= Vector3.zero;
		
		sptBG.transform.localScale							= new Vector3(width, height, 1);
		
		float posX, posY;
		
		posX = sptBG.transform.localPosition.x;
		// The contents sit one sixth of the box height below the title, which is at y 0. A height
		// of 160 gives about -26.67.
		posY = -(sptBG.transform.localScale.y / 6);
		
		
		textTitle.transform.localPosition	= new Vector3(posX, 0, 0);
		textTitle.text						= popupTitle;
		
		textContents.transform.localPosition= new Vector3(posX, posY, 0);
		textContents.text					= popupContents;
	}
	
	/// <summary>
	/// The passed object is not read, so any call hides the popup.
	/// </summary>
	public void ButtonEvent(GameObject tmp)
	{
		erasePopupMessage();
	}
}
