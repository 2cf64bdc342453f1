/*
 * Fills one shop button from a ShopClass entry: picks sprites by the entry's goods image name,
 * formats the price with a currency text chosen by IAP state, and keeps the entry's id, name and
 * price on the button.
 */
using UnityEngine;

public class ShopBtnControl : MonoBehaviour 
{

	public UILabel Text_Cost_valut;
	public UILabel Text_BuyBTN;
	public UILabel Text_Cost_valutBG;
	public UILabel Text_BuyBTNBG;
	public UISprite ItemSpr;
	public UIButtonMessage BuyBtn;

	public string m_sItemCD;
	public string m_sItemName;
	public double m_dPrice;

	public UISprite ShopGoods;
	public UISprite ShopBonus_bg;
	public UISprite ShopBonus;
	public UISprite mimg_ShopCryCount;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetShopItem( ShopClass shop )
	{
		ItemSpr.spriteName = "shop_box";
	
		// Only the six names shop_goods01 to shop_goods06 are handled; any other name leaves the
		// four sprites as they were, and only shop_goods06 uses the shop_goods_bg01 background.
		if (shop.m_sShopGoodsImgName == "shop_goods01") {
			ShopGoods.spriteName = "shop_goods_bg02";

			ShopBonus_bg.spriteName = "shop_bonus10_bg";
			ShopBonus.spriteName = "shop_bonus10";

			mimg_ShopCryCount.spriteName = "shop_goods_cry11";		
		} else if (shop.m_sShopGoodsImgName == "shop_goods02") {
			ShopGoods.spriteName = "shop_goods_bg02";

			ShopBonus_bg.spriteName = "shop_bonus20_bg";
			ShopBonus.spriteName = "shop_bonus20";

			mimg_ShopCryCount.spriteName = "shop_goods_cry60";
		} else if (shop.m_sShopGoodsImgName == "shop_goods03") {
			ShopGoods.spriteName = "shop_goods_bg02";

			ShopBonus_bg.spriteName = "shop_bonus20_bg";
			ShopBonus.spriteName = "shop_bonus22";

			mimg_ShopCryCount.spriteName = "shop_goods_cry122";
		} else if (shop.m_sShopGoodsImgName == "shop_goods04") {
			ShopGoods.spriteName = "shop_goods_bg02";

			ShopBonus_bg.spriteName = "shop_bonus20_bg";
			ShopBonus.spriteName = "shop_bonus25";

			mimg_ShopCryCount.spriteName = "shop_goods_cry250";
		} else if (shop.m_sShopGoodsImgName == "shop_goods05") {
			ShopGoods.spriteName = "shop_goods_bg02";

			ShopBonus_bg.spriteName = "shop_bonus30_bg";
			ShopBonus.spriteName = "shop_bonus30";

			mimg_ShopCryCount.spriteName = "shop_goods_cry650";
		} else if (shop.m_sShopGoodsImgName == "shop_goods06") {
			ShopGoods.spriteName = "shop_goods_bg01";

			ShopBonus_bg.spriteName = "shop_bonus40_bg";
			ShopBonus.spriteName = "shop_bonus40";

			mimg_ShopCryCount.spriteName = "shop_goods_cry1400";
		}

		// Resizes the changed sprites to their images' pixel size; ShopBonus_bg is not resized.
		ShopGoods.MakePixelPerfect ();
		mimg_ShopCryCount.MakePixelPerfect ();
		ShopBonus.MakePixelPerfect ();

		string tmp = string.Format(CMData.instance.GetText(90107),shop.m_nCrystalCount.ToString());

		// m_sPrice must hold an integer: a value such as "1.99" makes int.Parse throw, leaving the
		// cost labels and stored fields unset for this entry.
		int price = int.Parse (shop.m_sPrice);

		string sCurrency = string.Empty;

		// CHA91 uses text 92290; DCN and every other state use 92291.
		if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91) {
			sCurrency = CMData.instance.GetText (92290);
		} else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN) {
			sCurrency = CMData.instance.GetText (92291);
		} else {
			sCurrency = CMData.instance.GetText (92291);
		}

		Text_Cost_valut.text = GameManager.instance.GetNumToString(price) + sCurrency;
		Text_Cost_valutBG.text = Text_Cost_valut.text;

		m_sItemCD = shop.m_sChg_id;
		m_sItemName = shop.m_sCHG_NM_TXT;
		// Parsed separately as a double from the same string, so for "3000" m_dPrice is 3000.0.
		m_dPrice = double.Parse (shop.m_sPrice);
	}

}
