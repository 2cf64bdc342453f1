using UnityEngine;

/// <summary>
/// Holds label references only. Each BG label is a shadow copy of the label with the same name.
/// </summary>
public class MenuAreaControl : MonoBehaviour 
{
    public UILabel MoneyText;
    public UILabel StageText;
    public UILabel RuenText;
    
    public UILabel MoneyTextBG;
    public UILabel StageTextBG;
    public UILabel RuenTextBG;


	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
