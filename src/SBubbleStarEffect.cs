/*
 * Flies a star effect to a target position with iTween over 0.4 seconds, accelerating with
 * easeInQuint, then destroys it.
 */
using UnityEngine;

public class SBubbleStarEffect : MonoBehaviour {

    private Vector3 TargetPos;
    private bool m_bStart = false;
    private float Speed = 5.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetStart(Vector3 target)
    {
        TargetPos = target;
        m_bStart = true;
        // No oncompletetarget is given, so iTween calls EndMove on this same object.
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 0.4f, "easetype", iTween.EaseType.easeInQuint, "looptype", iTween.LoopType.none, "oncomplete", "EndMove"));
    }

    public void EndMove()
    {
        Destroy(gameObject);
    }
}
