/*
 * Toggles a loading panel found in the scene by moving it to x 0 or x 3000 and switching
 * mStandbyObj and its children on or off.
 */
using UnityEngine;

public class LoadingPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public GameObject mStandbyObj;
	

	static LoadingPop s_instance = null;
	/// <summary>
	/// Finds the first LoadingPop in the scene and caches it; if none exists it logs, returns null
	/// and searches again next time.
	/// </summary>
	public static LoadingPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType(typeof(LoadingPop)) as LoadingPop;
				if ( null == s_instance )
				{
					Debug.Log("Fail to get LoadingPop Manager Instance");
				}
			}
			
			return s_instance;
		}
	}
	
	public void Show()
	{
		gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -190.0f);
		mStandbyObj.SetActiveRecursively(true);
	}
	
	public void Hide()
	{
		gameObject.transform.localPosition = new Vector3(3000.0f, 0.0f, -190.0f);
		mStandbyObj.SetActiveRecursively(false);
	}

}
