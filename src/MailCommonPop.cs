/*
 * Popup component with empty Start and Update and no other behavior.
 */
using UnityEngine;

public class MailCommonPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
	}

}
