using UnityEngine;

/// <summary>
/// Shows a firework frame by swapping the sprite, looked up by name.
/// </summary>
public class FireWorkControl : MonoBehaviour 
{

    public tk2dSprite mFireWork;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}


    public void PlayAni( string sName )
    {
        
        // The sprite id comes from the name lookup in the current collection.
        mFireWork.spriteId = mFireWork.GetSpriteIdByName(sName);
    }
}
