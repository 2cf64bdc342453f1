/*
 * Round loading popup, shown by activating it at the local origin and hidden by moving it to x
 * 3000 and deactivating it.
 */
using UnityEngine;

public class ObjectLoading : MonoBehaviour
{
	//원형 로딩 팝업 스크립트  
	public GameObject mStandbyObj;
	
	//싱글톤
	private static ObjectLoading s_instance = null;
	public static ObjectLoading instance{
		get{
			// FindObjectOfType skips inactive objects, so the first access must come while the
			// popup is active; later calls reuse the cached reference.
			if(null == s_instance){
				s_instance = GameObject.FindObjectOfType(typeof(ObjectLoading)) as ObjectLoading;
				if(null == s_instance){
					Debug.Log("Fail to get ObjectLoading Manager Instance");
				}
			}
			return s_instance;
		}
	}

	// Use this for initialization
	void Start()
	{
			
	}
	
	// Update is called once per frame
	void Update()
	{
			
	}

	public void Show()
	{
		this.gameObject.SetActiveRecursively(true);
		this.gameObject.transform.localPosition = new Vector3(0,0, -190.0f);
	}

	public void Hide()
	{
		this.gameObject.SetActiveRecursively(false);
		this.gameObject.transform.localPosition = new Vector3(3000.0f, 0, -190.0f);
	}
}
