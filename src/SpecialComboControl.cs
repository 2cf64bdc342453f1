/*
 * Shows a combo banner: SetCombo picks one of four textures by combo count, puts it on both the
 * copy and original renderers, and replays MainAni.
 */
using UnityEngine;

public class SpecialComboControl : MonoBehaviour {

    public GameObject MainAni;
    
    public GameObject Mat1;//사본
    public GameObject Mat2;//원본

    public Texture2D ComboTex1;
    public Texture2D ComboTex2;
    public Texture2D ComboTex3;
    public Texture2D ComboTex4;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetCombo(int nCombo)
    {
        // Only the exact counts 3, 6 and 9 and any count of 12 or more change the texture; other
        // counts, such as 4 or 10, keep the previous texture but still replay the animation.
        if (nCombo == 3)
        {
            Mat1.renderer.material.mainTexture = ComboTex1;
            Mat2.renderer.material.mainTexture = ComboTex1;
        }
        else if (nCombo == 6)
        {
            Mat1.renderer.material.mainTexture = ComboTex2;
            Mat2.renderer.material.mainTexture = ComboTex2;
        }
        else if (nCombo == 9)
        {
            Mat1.renderer.material.mainTexture = ComboTex3;
            Mat2.renderer.material.mainTexture = ComboTex3;
        }
        else if (nCombo >= 12)
        {
            Mat1.renderer.material.mainTexture = ComboTex4;
            Mat2.renderer.material.mainTexture = ComboTex4;
        }

        MainAni.animation.Play();
    }
}
