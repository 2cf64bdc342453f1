/*
 * Plays a chosen clip on the sprite animation fetched in Awake and destroys its own game object
 * once that clip stops, but only after SetAni has been called.
 */
using UnityEngine;

public class FireEffectControl : MonoBehaviour 
{

    tk2dAnimatedSprite my;
    bool m_bStart = false;

    void Awake()
    {
        my = GetComponent<tk2dAnimatedSprite>();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (m_bStart)
        {
            if( !my.isPlaying() )
            {
                Destroy(gameObject);
            }
        }
	}

    public void SetAni(int nId)
    {
        my.clipId = nId;
        my.Play();

        m_bStart = true;
    }
}
