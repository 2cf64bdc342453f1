using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle's bubble board. On the player's turn a bubble is picked up and dragged: each cell it
/// is dragged onto (a neighbour, also across a corner) swaps with it. The first swap starts the
/// time gauge; the move ends when the bubble is let go or the time is up (BubbleDrop), and then the
/// combos it made burst (PuzzleBoard). The board is saved and restored with the battle, as
/// "att.special;" for each cell, row by row from the top.
/// </summary>
public class mg_puzzle_cross : PuzzleBoard
{
	public enum PMV_STATUS
	{
		PMV_READY,		// the player's turn: a bubble can be picked up
		PMV_MOVE,		// a bubble is being dragged
		PMV_WAITE,		// the move is over, or the battle is
	}

	public ClickGageBar mClickGageBar;
	public GameObject TutorialArrow;

	[HideInInspector] public float fFirstDelayTime = 0f;			// more time for the next move (skills)
	[HideInInspector] public float fAddLeaderSkillDelayTime = 0f;	// more time for every move (leader skill)
	[HideInInspector] public bool m_bClickDown = false;
	[HideInInspector] public bool m_bContinue = false;
	[HideInInspector] public bool m_bReady = false;
	[HideInInspector] public int m_nTutoStep = 0;

	private PMV_STATUS mStatus = PMV_STATUS.PMV_WAITE;
	private List<int> mBoardAttList = new List<int>();
	private int mHoldX, mHoldY;
	private bool mMoved;

	private static mg_puzzle_cross s_instance = null;
	public static mg_puzzle_cross instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(mg_puzzle_cross)) as mg_puzzle_cross;
				if (null == s_instance)
				{
					Debug.Log("Fail to get mg_puzzle_cross Instance");
				}
			}
			return s_instance;
		}
	}

	public PMV_STATUS GetPMVStatus()
	{
		return mStatus;
	}

	public void SetStatus(PMV_STATUS status)
	{
		mStatus = status;
		if (status != PMV_STATUS.PMV_READY)
			m_bReady = false;
	}

	// A new battle.
	public void StartInit()
	{
		ResetPuzzle();
		SetStatus(PMV_STATUS.PMV_WAITE);
		m_bClickDown = false;
		m_bContinue = false;
		m_nTutoStep = 0;
		TutorialArrow.SetActiveRecursively(false);
	}

	/// <summary>
	/// dropAtt: the attributes that fall onto the board; boardAtt: those a bubble may hold, so a
	/// saved board or a skill may bring in the others. A battle that is resumed gets its saved
	/// board back; a new one gets a new board, and its first stage begins.
	/// </summary>
	public void Show(string dropAtt, string boardAtt)
	{
		mDungeon = mg_dungeon.instance;
		SetDropAtt(ParseAttList(dropAtt));
		mBoardAttList = ParseAttList(boardAtt);

		if (SaveLoadManager.instance.m_bLoadGame && !SaveLoadManager.instance.m_bNoGameData && LoadBoard(SaveLoadManager.instance.m_strUseBubbleData))
		{
			m_nTutoStep = SaveLoadManager.instance.m_GameData.m_nTutoStep;
			return;
		}
		FillBoard();
		mDungeon.SetStageTextSetting();
	}

	private bool LoadBoard(string bubbleData)
	{
		string[] cells = bubbleData.Split(';');
		if (cells.Length != COLUMN * ROW)
			return false;
		for (int i = 0; i < cells.Length; i++)
		{
			string[] cell = cells[i].Split('.');
			int att = CMFunction.GetJsonStringToInt(cell[0]);
			if (!mBoardAttList.Contains(att))
				att = GetRandomAtt();
			SetCell(i % COLUMN, i / COLUMN, att, cell.Length > 1 ? CMFunction.GetJsonStringToInt(cell[1]) : 0);
		}
		return true;
	}

	public void SaveGameData(string sGameState, bool isClearStage)
	{
		for (int y = 0; y < ROW; y++)
		{
			for (int x = 0; x < COLUMN; x++)
			{
				SaveLoadManager.instance.SetBubbleData(mCellAtt[x, y], mCellSpecial[x, y]);
			}
		}
		SaveLoadManager.instance.SaveBubbleData(mDungeon.NowStageNum, mDungeon.m_bFeverMode, mDungeon.m_nFeverAtt,
			mDungeon.m_nGetRune, mDungeon.m_nGetMoney, sGameState, m_nTutoStep, isClearStage);
	}

	// The player's turn.
	public void PuzzleReady()
	{
		SetStatus(PMV_STATUS.PMV_READY);
		m_bReady = true;
		ShowTutorialArrow();
	}

	// A continue after a lost battle: full health, and the player's turn again.
	public void ContinuePuzzle()
	{
		m_bContinue = true;
		mDungeon.PlayerArea.SetHeal((int)mDungeon.PlayerArea.fMaxHealth);
		mDungeon.ReadyGame();
	}

	public void GameOver()
	{
		if (mStatus == PMV_STATUS.PMV_MOVE)
			mClickGageBar.SetStartGage(false, 0f);
		m_bClickDown = false;
		SetStatus(PMV_STATUS.PMV_WAITE);
		TutorialArrow.SetActiveRecursively(false);
	}

	// The board is dimmed while a skill plays.
	public void SetAlpha(bool isAlpha)
	{
		for (int x = 0; x < COLUMN; x++)
		{
			for (int y = 0; y < ROW; y++)
			{
				if (mCellBubble[x, y] != null)
					mCellBubble[x, y].mBaseBubbleImge.color = new Color(1f, 1f, 1f, isAlpha ? 0.3f : 1f);
			}
		}
	}

	void Update()
	{
		if (mStatus == PMV_STATUS.PMV_READY && Input.GetMouseButtonDown(0) && !GameUIManager.instance.bShowPop)
		{
			if (GetCellAt(Input.mousePosition, out mHoldX, out mHoldY))
			{
				SetStatus(PMV_STATUS.PMV_MOVE);
				m_bClickDown = true;
				mMoved = false;
				TutorialArrow.SetActiveRecursively(false);
				SoundManager.instance.PlaySound("bubble_move", false);
			}
		}
		else if (mStatus == PMV_STATUS.PMV_MOVE)
		{
			int x, y;
			if (!Input.GetMouseButton(0))
			{
				BubbleDrop();
			}
			else if (GetCellAt(Input.mousePosition, out x, out y) && (x != mHoldX || y != mHoldY)
				&& System.Math.Abs(x - mHoldX) <= 1 && System.Math.Abs(y - mHoldY) <= 1)
			{
				SwapCell(mHoldX, mHoldY, x, y);
				mHoldX = x;
				mHoldY = y;
				if (!mMoved)
				{
					mMoved = true;
					mClickGageBar.SetStartGage(true, fFirstDelayTime + fAddLeaderSkillDelayTime);
				}
			}
		}
	}

	/// <summary>
	/// The held bubble is let go (the pointer is lifted, or the gauge ran out). A bubble put back
	/// where it was picked up is no move.
	/// </summary>
	public void BubbleDrop()
	{
		if (mStatus != PMV_STATUS.PMV_MOVE)
			return;
		m_bClickDown = false;
		if (!mMoved)
		{
			SetStatus(PMV_STATUS.PMV_READY);
			m_bReady = true;
			return;
		}
		mClickGageBar.SetStartGage(false, 0f);
		fFirstDelayTime = 0f;
		SetStatus(PMV_STATUS.PMV_WAITE);
		mDungeon.EndBubbleMove();
		StartCoroutine(BreakPuzzle());
	}

	protected override void EndBreakPuzzle(int nCombo)
	{
		// A guided move of the tutorial (steps 0 and 10) is done: the stage's clear is awaited.
		if (IsTutorial() && (m_nTutoStep == 0 || m_nTutoStep == 10))
			m_nTutoStep += 5;
		base.EndBreakPuzzle(nCombo);
	}

	// Skill: the bubbles of one attribute turn into another.
	public void ChangeSelectBubble(int nFromAtt, int nToAtt)
	{
		for (int x = 0; x < COLUMN; x++)
		{
			for (int y = 0; y < ROW; y++)
			{
				if (mCellAtt[x, y] == nFromAtt)
					ChangeCell(x, y, nToAtt);
			}
		}
	}

	// Skill: six bubbles of other attributes, picked at random, turn into the hero's attribute.
	public void ChangeRandomBubble(string sAtt)
	{
		int att = GameManager.instance.GetIntAtt(sAtt) + 1;
		List<int> others = new List<int>();
		for (int cell = 0; cell < COLUMN * ROW; cell++)
		{
			if (mCellAtt[cell % COLUMN, cell / COLUMN] != att)
				others.Add(cell);
		}
		for (int i = 0; i < COLUMN && others.Count > 0; i++)
		{
			int pick = Random.Range(0, others.Count);
			ChangeCell(others[pick] % COLUMN, others[pick] / COLUMN, att);
			others.RemoveAt(pick);
		}
	}

	private void ChangeCell(int x, int y, int att)
	{
		mCellAtt[x, y] = att;
		mCellBubble[x, y].ChangeBubble(att - 1);
	}

	private bool IsTutorial()
	{
		return CMDefineData.OPT_Game_tuto == "Y" && !GameManager.instance.m_bPVPMode
			&& UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1;
	}

	/// <summary>
	/// The tutorial of the first quest. Steps 0 and 10 are a guided move (the arrow shows a bubble
	/// that makes a combo); 5, 15 and 19 wait for the stage's clear, which mg_dungeon reports here.
	/// After the first stage the second starts; after the second the leader's skill is made ready
	/// and the third starts, and at step 19 the skill may be used; after the third the battle goes
	/// on as any other (22).
	/// </summary>
	public void SetNextTuto()
	{
		if (m_nTutoStep == 5)
		{
			m_nTutoStep = 10;
		}
		else if (m_nTutoStep == 15)
		{
			mDungeon.TutoActiveLeaderNormalSkill();
			m_nTutoStep = 19;
		}
		else
		{
			m_nTutoStep = 22;
		}
		mDungeon.TutoNextStage();
	}

	private void ShowTutorialArrow()
	{
		TutorialArrow.SetActiveRecursively(false);
		if (!IsTutorial() || (m_nTutoStep != 0 && m_nTutoStep != 10))
			return;

		for (int cell = 0; cell < COLUMN * ROW; cell++)
		{
			int x = cell % COLUMN, y = cell / COLUMN;
			if (x + 1 < COLUMN && MakesCombo(x, y, x + 1, y) || y + 1 < ROW && MakesCombo(x, y, x, y + 1))
			{
				TutorialArrow.transform.localPosition = GetCellPos(x, y);
				TutorialArrow.SetActiveRecursively(true);
				return;
			}
		}
	}

	private bool MakesCombo(int x1, int y1, int x2, int y2)
	{
		SwapCell(x1, y1, x2, y2);
		bool combo = FindCombos().Count > 0;
		SwapCell(x1, y1, x2, y2);
		return combo;
	}
}
