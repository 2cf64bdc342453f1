/*
 * Fills one mercenary list row from a HeroClass record, and each front label has a BG twin that
 * SetMerc gives the same text.
 */
using UnityEngine;

public class MercenaryListBTNControl : MonoBehaviour {

	public UILabel HelpCountText = null;
	public UILabel LevelText = null;
	public UILabel NickNameText = null;

	public UILabel HelpCountTextBG = null;
	public UILabel LevelTextBG = null;
	public UILabel NickNameTextBG = null;

	public UIButtonMessage ThumbnailBTN = null;

	public UILabel HeroLevelText = null;
	public UILabel HeroLevelTextBG = null;
	public UISprite ThumnailSpr = null;
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void SetMerc(HeroClass merc)
	{
		// UI Set..	
		if( merc.m_sFriendType == "O" ) {
			HelpCountText.text = CMData.instance.GetText(90010);
			HelpCountText.color = new Color(1, 1, 1, 1);        //-> white
		}
		else {
			HelpCountText.text = CMData.instance.GetText(90009)+" : "+merc.m_nHelpCount.ToString();
			HelpCountText.color = new Color(147f/255f, 255f/255f, 107f/255f, 1);
		}
		HelpCountTextBG.text = HelpCountText.text;

		LevelText.text = "Lv "+merc.m_nUserLevel.ToString();
		LevelTextBG.text = LevelText.text;
		
		NickNameText.text = merc.m_sFriendName;
		NickNameTextBG.text = NickNameText.text;
		
		Debug.Log(">>>> mer order : "+merc.m_sVIPOrderType);
		// The BG label sits 2 units to the right of the front label, at the same height and depth.
		if( merc.m_sVIPOrderType == "V" ) {
			NickNameText.gameObject.transform.localPosition = new Vector3(-195, 4.5f, 50);
			NickNameTextBG.gameObject.transform.localPosition = new Vector3(-193, 4.5f, 50);
		}
		else {
			NickNameText.gameObject.transform.localPosition = new Vector3(-195, 4.5f, 50);
			NickNameTextBG.gameObject.transform.localPosition = new Vector3(-193, 4.5f, 50);
		}

		// At or above the max level, a fixed text replaces the "Lv n" string.
		if( merc.m_nLV >= merc.m_nMaxLV ) {
			HeroLevelText.text = CMData.instance.GetText(90011);
			HeroLevelTextBG.text = CMData.instance.GetText(90011);
		}
		else {
			HeroLevelText.text = "Lv "+ merc.m_nLV.ToString();
			HeroLevelTextBG.text = HeroLevelText.text;
		}
		
		// The sprite name is the hero ID plus "_thm", in the atlas that GameManager resolves from
		// the record, and MakePixelPerfect resizes it to the sprite's native size.
		ThumnailSpr.atlas = GameManager.instance.GetAtlasName(merc.m_sThumbnailAtlas);
		ThumnailSpr.spriteName = merc.m_sHeroID + "_thm";
		ThumnailSpr.MakePixelPerfect();
	}
	
	public void ClearData()
	{
		// Only the thumbnail is recentred here, and its z is kept; the labels keep their text.
		ThumnailSpr.transform.localPosition = new Vector3(0, 0, ThumnailSpr.transform.localPosition.z);
	}
}
