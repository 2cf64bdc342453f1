using UnityEngine;



public class ClickThumbnail : MonoBehaviour {
   
    public bool m_bClick;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Mirrors the press state: true while held, false once released.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_bClick = true;
        }
        else
        {
            m_bClick = false;
        }

    }
}
