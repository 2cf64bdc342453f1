using UnityEngine;

/// <summary>
/// Both labels receive the same server name when the button is built.
/// </summary>
public class ServerListBTNControl : MonoBehaviour {
	public UILabel ServerNameText;
	public UILabel ServerNameTextBG;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
