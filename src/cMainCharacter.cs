using UnityEngine;

public class cMainCharacter  {
    /// <summary>
    /// Holds values used only while a new hero is being created. Every field starts at 0 or null
    /// until it is set.
    /// </summary>
    public int m_nCharSQ;                       // 주인공 캐릭터
    public int m_nCharName_txtSQ;               // 생성할 캐릭터 이름
    public string m_sCharAtt;                   // 생성할 캐릭터 속성
    public string m_sAtralName;                 // 다그림 속성별
    public string m_sSpriteName;                // 캐릭터 generate 할시 Spritename
    /// <summary>
    /// 새로 만드는 다그림 , 캐릭터 주인공(Hero) 에게 잠시 필요한 변수들
    /// </summary>
    public cMainCharacter() {
    }



}
