/*
 * Jitters this object's local position randomly each frame during a shake, then restores the
 * recorded rest position once the time limit passes.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private float ShakeArea = 5f;

	private float ShakeTimeLimit = 1f;

	private float ShakeTime;

	private bool isShake;

	private Vector3 CurrentPos;

	private void Start()
	{
		CurrentPos = base.transform.localPosition;
	}

	private void Update()
	{
		if (isShake)
		{
			ShakeTime += Time.deltaTime;
			if (ShakeTime <= ShakeTimeLimit)
			{
				float d = UnityEngine.Random.Range(0f - ShakeArea, ShakeArea);
				base.transform.localPosition = new Vector3(CurrentPos.x + d, CurrentPos.y + d, CurrentPos.z);
			}
			else
			{
				StopShake();
			}
		}
	}

	public void StartShake()
	{
		if (!isShake)
		{
			// Recording only when idle stops a repeated call from saving a displaced position;
			// such a call also leaves ShakeTime running.
			CurrentPos = base.transform.localPosition;
		}
		isShake = true;
	}

	public void StopShake()
	{
		ShakeTime = 0f;
		base.transform.localPosition = CurrentPos;
		isShake = false;
	}
}
