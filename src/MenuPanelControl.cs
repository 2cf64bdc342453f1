/*
 * Keeps the menu's label and sprite references and shows or hides a half-transparent overlay
 * sprite on top of the menu.
 */
using UnityEngine;

public class MenuPanelControl : MonoBehaviour {
	
	public UILabel DungeonLabel = null;
	public UILabel HeroLabel = null;
	public UILabel ShopLabel = null;
	public UILabel GachaLabel = null;
	public UILabel FriendLabel = null;
	public UILabel ETCLabel = null;
	
	public UISprite DungeonSpr = null;
	public UISprite HeroSpr = null;
	public UISprite ShopSpr = null;
	public UISprite GachaSpr = null;
	public UISprite FriendSpr = null;
	public UISprite ETCSpr = null;

	public UISlicedSprite DisableSpr = null;
	
	void Start ()
	{
		// Alpha is set only here, so every later SetDisable(true) shows the overlay at half
		// opacity.
		DisableSpr.alpha = 0.5f;
		DisableSpr.gameObject.SetActiveRecursively(false);
	}

	void Update ()
	{
	}

	public void SetDisable(bool isResult)
	{
		if( isResult ) {
			DisableSpr.gameObject.SetActiveRecursively(true);
		}
		else {
			DisableSpr.gameObject.SetActiveRecursively(false);
		}
	}
}
