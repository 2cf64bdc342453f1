using UnityEngine;

/// <summary>
/// Plain item record with public fields that start at 0 or null. No checks are done on any value.
/// </summary>
public class GoodClass
{
    public int m_nGD_SQ;                                                // 아이템 고유번호
    public string m_sGD_CD;                                             // 아이템 친구 코드 번호
    public int m_nGD_NM_SQ;                                             // 아이템 텍스트 번호
    public int m_nGD_Crystal;                                           // 아이템 가격
    /// <summary>
    /// This field and m_nGD_Point carry the same description. Treat them as separate values.
    /// </summary>
    public int m_nGD_Value;                                             // 아이템 효과 증가값
    public int m_nGD_Point;                                             // 아이템 효과 증가값 

	public GoodClass() {
	}
}
