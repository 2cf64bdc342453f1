/*
 * Shrinks a gauge bar over a countdown. When time runs out, it hides itself, plays a sound and,
 * outside dungeon raid mode, drops a bubble.
 */
using UnityEngine;

public class ClickGageBar : MonoBehaviour
{
	public UISlicedSprite GageBar;

	public float MaxGageScale = 101.7f;

	public float MaxGageTime = 3f;

	private float m_fCurrentGage;

	private bool m_bStartGage;

	private float m_fCurrentTime;

	private float m_fTotalMaxGage;

	private void Start()
	{
	}

	private void Update()
	{
		if (m_bStartGage)
		{
			// Width is the remaining fraction times MaxGageScale: with defaults and a 1s delay, 2s
			// left of 4 gives 50.85.
			GageBar.transform.localScale = new Vector3(m_fCurrentTime / m_fTotalMaxGage * MaxGageScale, 6.46f, 1f);
			m_fCurrentTime -= Time.deltaTime;
			if (m_fCurrentTime <= 0f)
			{
				m_bStartGage = false;
				base.gameObject.SetActiveRecursively(false);
				SoundManager.instance.PlaySound("TimeEndDropBubble", false);
				if (!CMData.instance.mPuzzle_DungeonRaid)
				{
					mg_puzzle_cross.instance.BubbleDrop();
				}
			}
		}
	}

	public void SetStartGage(bool isResult, float fDelayTime)
	{
		// A call with the current state is ignored, so a running countdown is not restarted.
		if (isResult != m_bStartGage)
		{
			m_bStartGage = isResult;
			m_fTotalMaxGage = MaxGageTime + fDelayTime;
			m_fCurrentTime = m_fTotalMaxGage;
			base.gameObject.SetActiveRecursively(isResult);
		}
	}
}
