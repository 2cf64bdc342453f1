using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What the two puzzle boards (mg_puzzle_cross, Puzzle_DungeonRaid) share: a grid of 6 columns and
/// 5 rows of bubbles, each with an attribute (1 fire, 2 water, 3 tree, 4 light, 5 dark, 6 heal, as
/// mg_dungeon reads ComboResult) and a special level. A finished move is told to mg_dungeon
/// (EndBubbleMove), each combo it made bursts to mg_dungeon (BubbleBurst), the bubbles above fall,
/// new ones drop in, and at the end mg_dungeon gets the number of combos (EndBubbleBurst).
/// </summary>
public abstract class PuzzleBoard : MonoBehaviour
{
	public const int COLUMN = 6;
	public const int ROW = 5;

	public ball_controller mBubblePrefab;
	public float mCellSize = 105f;
	public Vector3 mFirstCellPos = new Vector3(-262.5f, 0f, -10f);	// the top left cell, in the board
	public float mBurstDelayTime = 0.3f;

	protected int[,] mCellAtt = new int[COLUMN, ROW];
	protected int[,] mCellSpecial = new int[COLUMN, ROW];
	protected ball_controller[,] mCellBubble = new ball_controller[COLUMN, ROW];
	protected List<int> mDropAttList = new List<int>();
	protected mg_dungeon mDungeon;
	private int mBreakID;	// a reset ends the bursts still running

	protected Vector3 GetCellPos(int x, int y)
	{
		return new Vector3(mFirstCellPos.x + x * mCellSize, mFirstCellPos.y - y * mCellSize, mFirstCellPos.z);
	}

	// The cell under a point of the scene (the pointer), if the point lies on a bubble.
	protected bool GetCellAt(Vector3 point, out int x, out int y)
	{
		float fx = (point.x - transform.position.x - mFirstCellPos.x) / mCellSize;
		float fy = (mFirstCellPos.y - (point.y - transform.position.y)) / mCellSize;
		x = (int)System.Math.Round(fx);
		y = (int)System.Math.Round(fy);
		return x >= 0 && x < COLUMN && y >= 0 && y < ROW;
	}

	protected int GetRandomAtt()
	{
		return mDropAttList[Random.Range(0, mDropAttList.Count)];
	}

	protected void SetDropAtt(List<int> attList)
	{
		mDropAttList.Clear();
		mDropAttList.AddRange(attList);
	}

	/// <summary>
	/// A new bubble for the cell; one already there is taken away.
	/// </summary>
	protected void SetCell(int x, int y, int att, int special)
	{
		if (mCellBubble[x, y] != null)
			Destroy(mCellBubble[x, y].gameObject);

		ball_controller bubble = (ball_controller)Instantiate(mBubblePrefab);
		bubble.transform.parent = transform;
		bubble.transform.localPosition = GetCellPos(x, y);
		bubble.m_nSpecialLevel = special;
		bubble.ChangeBubble(att - 1);
		if (special > 0)
			bubble.SetSpcEffect(att - 1);

		mCellAtt[x, y] = att;
		mCellSpecial[x, y] = special;
		mCellBubble[x, y] = bubble;
		bubble.name = "Bubble_" + x + "_" + y;
	}

	protected void MoveCell(int fromX, int fromY, int toX, int toY)
	{
		mCellAtt[toX, toY] = mCellAtt[fromX, fromY];
		mCellSpecial[toX, toY] = mCellSpecial[fromX, fromY];
		mCellBubble[toX, toY] = mCellBubble[fromX, fromY];
		if (mCellBubble[toX, toY] != null)
		{
			mCellBubble[toX, toY].transform.localPosition = GetCellPos(toX, toY);
			mCellBubble[toX, toY].name = "Bubble_" + toX + "_" + toY;
		}
	}

	protected void SwapCell(int x1, int y1, int x2, int y2)
	{
		int att = mCellAtt[x1, y1], special = mCellSpecial[x1, y1];
		ball_controller bubble = mCellBubble[x1, y1];
		MoveCell(x2, y2, x1, y1);
		mCellAtt[x2, y2] = att;
		mCellSpecial[x2, y2] = special;
		mCellBubble[x2, y2] = bubble;
		bubble.transform.localPosition = GetCellPos(x2, y2);
		bubble.name = "Bubble_" + x2 + "_" + y2;
	}

	/// <summary>
	/// A new board of random bubbles with no three of a kind in a line, so nothing bursts before
	/// the first move (where only one attribute can fall, lines are let be).
	/// </summary>
	protected void FillBoard()
	{
		for (int y = 0; y < ROW; y++)
		{
			for (int x = 0; x < COLUMN; x++)
			{
				int att = GetRandomAtt();
				for (int tries = 0; tries < 20 && MakesLine(x, y, att); tries++)
					att = GetRandomAtt();
				SetCell(x, y, att, 0);
			}
		}
	}

	private bool MakesLine(int x, int y, int att)
	{
		return (x >= 2 && mCellAtt[x - 1, y] == att && mCellAtt[x - 2, y] == att)
			|| (y >= 2 && mCellAtt[x, y - 1] == att && mCellAtt[x, y - 2] == att);
	}

	/// <summary>
	/// Cells in a row or column of three or more of one attribute burst; touching cells of the same
	/// attribute that burst make one combo. Combos come in board order, top row first.
	/// </summary>
	protected List<List<int>> FindCombos()
	{
		bool[,] matched = new bool[COLUMN, ROW];
		for (int y = 0; y < ROW; y++)
		{
			for (int x = 0; x < COLUMN; x++)
			{
				int att = mCellAtt[x, y];
				if (att == 0)
					continue;
				if (x + 2 < COLUMN && mCellAtt[x + 1, y] == att && mCellAtt[x + 2, y] == att)
					matched[x, y] = matched[x + 1, y] = matched[x + 2, y] = true;
				if (y + 2 < ROW && mCellAtt[x, y + 1] == att && mCellAtt[x, y + 2] == att)
					matched[x, y] = matched[x, y + 1] = matched[x, y + 2] = true;
			}
		}

		List<List<int>> combos = new List<List<int>>();
		bool[,] taken = new bool[COLUMN, ROW];
		for (int y = 0; y < ROW; y++)
		{
			for (int x = 0; x < COLUMN; x++)
			{
				if (!matched[x, y] || taken[x, y])
					continue;
				List<int> combo = new List<int>();
				Stack<int> open = new Stack<int>();
				open.Push(y * COLUMN + x);
				taken[x, y] = true;
				while (open.Count > 0)
				{
					int cell = open.Pop();
					combo.Add(cell);
					int cx = cell % COLUMN, cy = cell / COLUMN;
					int[] nx = { cx - 1, cx + 1, cx, cx };
					int[] ny = { cy, cy, cy - 1, cy + 1 };
					for (int i = 0; i < 4; i++)
					{
						if (nx[i] >= 0 && nx[i] < COLUMN && ny[i] >= 0 && ny[i] < ROW && matched[nx[i], ny[i]]
							&& !taken[nx[i], ny[i]] && mCellAtt[nx[i], ny[i]] == mCellAtt[cx, cy])
						{
							taken[nx[i], ny[i]] = true;
							open.Push(ny[i] * COLUMN + nx[i]);
						}
					}
				}
				combo.Sort();
				combos.Add(combo);
			}
		}
		return combos;
	}

	/// <summary>
	/// One combo (cells as y * COLUMN + x) bursts to mg_dungeon, from its first cell. A special
	/// bubble in it turns fever mode on with its attribute; five or more bubbles of fire to dark
	/// leave a special bubble of their attribute in their first cell. Both are the plainest reading
	/// of the special level that the save keeps and that ball_controller shows as "Fever_Make".
	/// </summary>
	protected void BurstCombo(List<int> combo)
	{
		int first = combo[0];
		int x0 = first % COLUMN, y0 = first / COLUMN;
		int att = mCellAtt[x0, y0];
		int special = 0;
		foreach (int cell in combo)
			special = System.Math.Max(special, mCellSpecial[cell % COLUMN, cell / COLUMN]);

		if (special > 0 && att <= 5 && !mDungeon.m_bFeverMode)
		{
			mDungeon.m_bFeverMode = true;
			mDungeon.m_nFeverAtt = att - 1;
			mDungeon.PlayerArea.SetFeverMode(true);
		}

		ComboResult result = new ComboResult();
		result.mAttribute = att;
		result.mBubbleCount = combo.Count;
		mDungeon.BubbleBurst(result, mCellBubble[x0, y0].transform.position, x0, special);

		foreach (int cell in combo)
		{
			int x = cell % COLUMN, y = cell / COLUMN;
			mCellBubble[x, y].Burst();
			mCellBubble[x, y] = null;
			mCellAtt[x, y] = 0;
			mCellSpecial[x, y] = 0;
		}

		if (combo.Count >= 5 && att <= 5)
		{
			SetCell(x0, y0, att, 1);
			mCellBubble[x0, y0].HideBall();
		}
	}

	/// <summary>
	/// The bubbles of each column fall to the bottom and new ones fill the top.
	/// </summary>
	protected void DropBubbles()
	{
		for (int x = 0; x < COLUMN; x++)
		{
			int bottom = ROW - 1;
			for (int y = ROW - 1; y >= 0; y--)
			{
				if (mCellAtt[x, y] == 0)
					continue;
				if (y != bottom)
				{
					MoveCell(x, y, x, bottom);
					mCellAtt[x, y] = 0;
					mCellSpecial[x, y] = 0;
					mCellBubble[x, y] = null;
				}
				bottom--;
			}
			for (int y = bottom; y >= 0; y--)
				SetCell(x, y, GetRandomAtt(), 0);
		}
	}

	/// <summary>
	/// Bursts the combos a finished move made, then those the falling bubbles make, and tells
	/// mg_dungeon how many there were.
	/// </summary>
	protected IEnumerator BreakPuzzle()
	{
		int breakID = mBreakID;
		int nCombo = 0;
		List<List<int>> combos = FindCombos();
		while (combos.Count > 0)
		{
			foreach (List<int> combo in combos)
			{
				BurstCombo(combo);
				nCombo++;
				yield return new WaitForSeconds(mBurstDelayTime);
				if (breakID != mBreakID)
					yield break;
			}
			DropBubbles();
			yield return new WaitForSeconds(mBurstDelayTime);
			if (breakID != mBreakID)
				yield break;
			combos = FindCombos();
		}
		EndBreakPuzzle(nCombo);
	}

	protected virtual void EndBreakPuzzle(int nCombo)
	{
		mDungeon.EndBubbleBurst(nCombo);
	}

	public void ResetPuzzle()
	{
		mBreakID++;
		for (int x = 0; x < COLUMN; x++)
		{
			for (int y = 0; y < ROW; y++)
			{
				if (mCellBubble[x, y] != null)
					Destroy(mCellBubble[x, y].gameObject);
				mCellBubble[x, y] = null;
				mCellAtt[x, y] = 0;
				mCellSpecial[x, y] = 0;
			}
		}
	}

	protected static List<int> ParseAttList(string list)
	{
		List<int> attList = new List<int>();
		foreach (string att in list.Split(','))
			attList.Add(int.Parse(att.Trim()));
		return attList;
	}
}
