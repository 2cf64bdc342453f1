/*
 * Exposes two callbacks: one plays the "ClearWord" sound once, the other triggers the dungeon
 * stage-clear light.
 */
using UnityEngine;

public class ClearWord : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void PlayEffect()
	{
		SoundManager.instance.PlaySound("ClearWord", false);
	}

	public void PlayLightEffect()
	{
		mg_dungeon.instance.PlayStageClearLight();
	}
}
