using UnityEngine;

/// <summary>
/// Obj_Tutorial.
/// </summary>
public class Obj_Tutorial : MonoBehaviour {
	
	// 초기화
	void Start () 
	{
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Hides the overlay and its children on click rather than destroying it, so it can be shown
	/// again.
	/// </summary>
	void ClickMe()
	{
		this.gameObject.SetActiveRecursively(false);
	}
}
