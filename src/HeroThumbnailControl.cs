/*
 * Fills a hero thumbnail: the atlas comes from GameManager by the hero's atlas name, the sprite
 * name is the hero id plus "_thm", and the level goes into two labels when they are assigned.
 * GetAtt maps an attribute letter to a frame sprite name.
 */
using UnityEngine;

public class HeroThumbnailControl : MonoBehaviour {

    public UISprite ThumbnailSpr;
    public UISprite FrameSpr;
    public UILabel TextLevel;
    public UILabel TextLevelBG;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void TestReset()
    {
    }

    public void SetThumnail(HeroClass hero )
    {
        ThumbnailSpr.atlas = GameManager.instance.GetAtlasName(hero.m_sThumbnailAtlas);
        ThumbnailSpr.spriteName = hero.m_sHeroID + "_thm";
        ThumbnailSpr.MakePixelPerfect();

        // The level labels are optional; at or above max level both show the text CMData returns
        // for id 90011, otherwise "Lv N", e.g. level 5 of 10 gives "Lv 5".
        if(TextLevel != null)
        {
            if(hero.m_nLV >= hero.m_nMaxLV)
            {
                TextLevel.text = CMData.instance.GetText(90011);
                TextLevelBG.text = CMData.instance.GetText(90011);
            }
            else
            {
                TextLevel.text = "Lv " + hero.m_nLV.ToString();
                TextLevelBG.text = TextLevel.text;
            }
        }
    }

    private string GetAtt(string sAtt)
    {
        // Letters other than F, W, T, L and D, null included, fall back to "frame_empty".
        string att = "frame_empty";
        switch (sAtt)
        {
            case "F":
                att = "frame_fire";
                break;
            case "W":
                att = "frame_water";
                break;
            case "T":
                att = "frame_tree";
                break;
            case "L":
                att = "frame_light";
                break;
            case "D":
                att = "frame_dark";
                break;
        }

        return att;
    }

}
