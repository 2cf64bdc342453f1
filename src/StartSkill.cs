using UnityEngine;

public class StartSkill : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Called from elsewhere; it does nothing.
    /// </summary>
    public void EndStartSkill()
    {
    }
}
