/*
 * A capsule shown for one dropped hero on the result panel. ShowStone fades its sprite in and then
 * shows the shadow; ShowStoneEffect hides the sprite and plays the burst effect, and when that
 * animation stops Update tells the result panel to hide a capsule. HideStoneEffect deactivates all
 * three parts.
 */
using UnityEngine;
#pragma warning disable 219
#pragma warning disable 168

public class StoneControl : MonoBehaviour
{
    public GameObject Stone_Effect;
    private bool m_bPlay = false;
    private bool m_bShowStone = false;
    private float m_fAlpha = 0.0f;

    public UISprite StoneSpr;
    public UISprite StoneSpr_shadow;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (m_bPlay == true)
        {
            // Polled each frame, so the report comes on the first frame after the animation stops.
            if (Stone_Effect.GetComponent<Animation>().isPlaying == false)
            {
                ResultPanelControl.instance.ShowHeroThumnail();
                m_bPlay = false;
            }
        }

        if (m_bShowStone == true)
        {
            // Alpha rises by 3 per second, so the fade takes about a third of a second; the shadow
            // appears only at full opacity.
            m_fAlpha += Time.deltaTime * 3;
            StoneSpr.alpha = m_fAlpha;
            if (m_fAlpha >= 1.0f)
            {
                StoneSpr.alpha = 1.0f;
                StoneSpr_shadow.gameObject.SetActiveRecursively(true);

                m_bShowStone = false;
            }
        }
	}

    public void ShowStoneEffect()
    {// 획득 연출 삽입.
        StoneSpr.alpha = 0;
        Stone_Effect.gameObject.SetActiveRecursively(true);
        Stone_Effect.GetComponent<Animation>().Play();
        m_bPlay = true;
    }

    public void HideStoneEffect()
    {
        StoneSpr.gameObject.SetActiveRecursively(false);
        StoneSpr_shadow.gameObject.SetActiveRecursively(false);

        Stone_Effect.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Class levels 1 to 5 each get their own sprite; any other value, including 0 or a negative,
    /// uses the sixth.
    /// </summary>
    public void SetSpr(int nLV)
    {
        if (nLV == 1)
        {
            StoneSpr.spriteName = "gacha_capsule1";
        }
        else if (nLV == 2)
        {
            StoneSpr.spriteName = "gacha_capsule2";
        }
        else if (nLV == 3)
        {
            StoneSpr.spriteName = "gacha_capsule3";
        }
        else if (nLV == 4)
        {
            StoneSpr.spriteName = "gacha_capsule4";
        }
        else if (nLV == 5)
        {
            StoneSpr.spriteName = "gacha_capsule5";
        }
        else
        {
            StoneSpr.spriteName = "gacha_capsule6";
        }
    }

    public void ShowStone()
    {
        m_fAlpha = 0.0f;
        m_bShowStone = true;

        StoneSpr.gameObject.SetActiveRecursively(true);
    }
}
