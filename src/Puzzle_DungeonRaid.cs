using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board of the raid mode (CMData.mPuzzle_DungeonRaid). A move links bubbles: from the one
/// pressed, through touching bubbles (also across a corner) of the same colour; stepping back onto
/// the bubble before takes the last one off. Three or more linked bubbles burst as one combo when
/// the pointer is lifted, then the bubbles above fall (PuzzleBoard). A move can start whenever
/// mg_dungeon waits for the player.
/// </summary>
public class Puzzle_DungeonRaid : PuzzleBoard
{
	public enum PUZZLESTATUS
	{
		READY,
		LINK,
		WAITE,
	}

	private PUZZLESTATUS mStatus = PUZZLESTATUS.WAITE;
	private List<int> mLinkList = new List<int>();

	private static Puzzle_DungeonRaid s_instance = null;
	public static Puzzle_DungeonRaid instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(Puzzle_DungeonRaid)) as Puzzle_DungeonRaid;
				if (null == s_instance)
				{
					Debug.Log("Fail to get Puzzle_DungeonRaid Instance");
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The colours as letters: R fire, B water, G tree, Y light, P dark, H heal.
	/// </summary>
	public void SetUserBubbleColor(string colors)
	{
		List<int> attList = new List<int>();
		foreach (string color in colors.Split(','))
			attList.Add("RBGYPH".IndexOf(color.Trim()) + 1);
		SetDropAtt(attList);
	}

	// A new battle: a new board, and its first stage begins.
	public void StartPuzzle(GameObject receiver)
	{
		mDungeon = receiver.GetComponent<mg_dungeon>();
		ResetPuzzle();
		FillBoard();
		SetStatus(PUZZLESTATUS.READY);
		mDungeon.SetStageTextSetting();
	}

	public void SetStatus(PUZZLESTATUS status)
	{
		mStatus = status;
	}

	public void GameOver()
	{
		mLinkList.Clear();
		SetStatus(PUZZLESTATUS.WAITE);
	}

	void Update()
	{
		int x, y;
		if (mStatus == PUZZLESTATUS.READY && Input.GetMouseButtonDown(0) && mDungeon.mDStatus == mg_dungeon.DSTATUS.READY
			&& GetCellAt(Input.mousePosition, out x, out y))
		{
			mLinkList.Clear();
			mLinkList.Add(y * COLUMN + x);
			SetStatus(PUZZLESTATUS.LINK);
		}
		else if (mStatus == PUZZLESTATUS.LINK)
		{
			if (!Input.GetMouseButton(0))
			{
				EndLink();
			}
			else if (GetCellAt(Input.mousePosition, out x, out y))
			{
				int cell = y * COLUMN + x;
				int last = mLinkList[mLinkList.Count - 1];
				if (mLinkList.Count > 1 && cell == mLinkList[mLinkList.Count - 2])
					mLinkList.RemoveAt(mLinkList.Count - 1);
				else if (!mLinkList.Contains(cell) && mCellAtt[x, y] == mCellAtt[last % COLUMN, last / COLUMN]
					&& System.Math.Abs(x - last % COLUMN) <= 1 && System.Math.Abs(y - last / COLUMN) <= 1)
					mLinkList.Add(cell);
			}
		}
	}

	private void EndLink()
	{
		if (mLinkList.Count < 3)
		{
			SetStatus(PUZZLESTATUS.READY);
			return;
		}
		SetStatus(PUZZLESTATUS.WAITE);
		mDungeon.EndBubbleMove();
		List<int> link = new List<int>(mLinkList);
		link.Sort();
		BurstCombo(link);
		DropBubbles();
		EndBreakPuzzle(1);
	}

	protected override void EndBreakPuzzle(int nCombo)
	{
		SetStatus(PUZZLESTATUS.READY);
		base.EndBreakPuzzle(nCombo);
	}
}
