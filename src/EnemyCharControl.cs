/*
 * Restarts the idle clip by stopping all animation, then playing "Idle_Animation".
 */
using UnityEngine;

public class EnemyCharControl : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void PlayIdle()
	{
		base.animation.Stop();
		base.animation.Play("Idle_Animation");
	}
}
