using UnityEngine;

/// <summary>
/// Class : Shopclass
/// Date : 2013/04/26
/// Description : shop data클래스
/// </summary>
public class ShopClass
{
    /// <summary>
    /// Both the ID and the code are kept as strings. Compare them as text, not as numbers.
    /// </summary>
    public string   m_sCHG_SQ;               // 충전 ID
    public string   m_sChg_id;               // 충전 코드 번호
    public int      m_nCHG_NM_SQ;            // 충전 Name 
    public string   m_sCHG_NM_TXT;           // 충전 Name 텍스트
    /// <summary>
    /// The price is stored as a string. Parse it before doing any arithmetic.
    /// </summary>
    public string   m_sPrice;                // 책가격
    public int      m_nCrystalCount;         // 충전물 수량
    public string   m_sShopGoodsImgName;     // 충전물 이미지 이름
    public string   m_sShopBonusImgName;     // 보너스 아이템 이미지 
}
