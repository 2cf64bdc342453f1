using UnityEngine;

/// <summary>
/// Only keeps its own object alive across scene loads, so the atlas it holds is not unloaded
/// between scenes.
/// </summary>
public class ThumbnailAtlasControl : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad(this);	
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
