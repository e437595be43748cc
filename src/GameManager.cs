using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the loaded level: starts and stops play, finds the path, wins and loses, steps back and
/// shows the hint moves.
/// </summary>
public class GameManager : MonoBehaviour
{
	public GameFlowManager GFM;
	public UIManager UIM;
	public LoadedLevelManager LLM;
	public GameObject ball;
	public GameObject hand; //the hint's pointer
	public GameObject panelBlockingButtons;

	public int typeOfThisLevel; //0 classic, 1 star, 2 moving
	public int thisLevelID;
	public bool playing;
	public int collectedStars;
	public List<MovesHistory> movesHistory = new List<MovesHistory>();
	public GameObject[,] gameTiles = new GameObject[0, 0]; //[x, y], null = free cell
	public bool enabledHint;
	public bool hintMove;
	public MovesHistory move;
	public MovesHistory movingMove;

	//0 up, 1 right, 2 down, 3 left, as Tiles.exits and MovesHistory.move
	public static Vector2[] dirs = { Vector2.up, Vector2.right, Vector2.down, Vector2.left };

	public void InitiateLevel(int mode, int number)
	{
		typeOfThisLevel = mode;
		thisLevelID = number - 1;
		LLM.DestroyLevel(); //a level left through the menus is still on the board
		if (mode == 0)
			LLM.CreateClassicLevel();
		else if (mode == 1)
			LLM.CreateStarLevel();
		else
			LLM.CreateMovingLevel();
		RestartLevel();
	}

	public void StopPlaying()
	{
		SetPlaying(false);
		StopAllCoroutines();
		BallScript b = ball.GetComponent<BallScript>();
		b.StopAllCoroutines();
		b.moving = false;
		GFM.AM.StopBallSound();
	}

	//clean state on the freshly built board, and play on
	public void RestartLevel()
	{
		HideHint(); //a hint ends with the restart (a paid hint starts its own after it)
		movesHistory.Clear();
		collectedStars = 0;
		UIM.SetAllLevelUiObjects();
		ball.GetComponent<BallScript>().speed = 1;
		SetPlaying(true);
		StartCoroutine(PlayOn());
	}

	//Tiles.MoveMe and SwipeManager refuse a tile whose playing is false
	void SetPlaying(bool on)
	{
		playing = on;
		foreach (GameObject g in gameTiles)
			if (g != null)
				g.GetComponent<Tiles>().playing = on;
	}

	IEnumerator PlayOn()
	{
		if (typeOfThisLevel != 2)
			yield break;
		while (!GFM.levelFullyLoaded) //until the level has faded in
			yield return null;

		//moving mode: the ball sets off after the delay and rolls on until the end tile or a dead end
		for (float t = 0; t < LLM.timeToStart; t += Time.deltaTime)
			yield return null;
		BallScript b = ball.GetComponent<BallScript>();
		yield return b.StartCoroutine(b.Roll());
		if (b.tile.id == 3)
			yield return StartCoroutine(Won(false));
		else
		{
			SetPlaying(false);
			collectedStars = 0;
			UIM.StartCoroutine(UIM.ShowGameLost());
		}
	}

	//the exit a tile is left by when entered by entry (-1: the start tile's one exit)
	public int Exit(Tiles t, int entry)
	{
		for (int i = 0; i < 4; i++)
			if (t.exits[i] && i != entry)
				return i;
		return -1;
	}

	//the tile next to t through exit e with the opposite exit open, or null
	public Tiles Next(Tiles t, int e)
	{
		int x = Mathf.RoundToInt(t.transform.localPosition.x + dirs[e].x);
		int y = Mathf.RoundToInt(t.transform.localPosition.y + dirs[e].y);
		if (x < 0 || y < 0 || x >= LLM.sizeOfGame || y >= LLM.sizeOfGame || gameTiles[x, y] == null)
			return null;
		Tiles n = gameTiles[x, y].GetComponent<Tiles>();
		return n.exits[(e + 2) % 4] ? n : null;
	}

	public Tiles TileOf(int gameId)
	{
		foreach (GameObject g in gameTiles)
			if (g != null && g.GetComponent<Tiles>().gameId == gameId)
				return g.GetComponent<Tiles>();
		return null;
	}

	public bool PathFinder()
	{
		Tiles t = LLM.startTile.GetComponent<Tiles>();
		int e = Exit(t, -1);
		while (t != null && t.id != 3)
		{
			t = Next(t, e);
			if (t != null)
				e = Exit(t, (e + 2) % 4);
		}
		return t != null;
	}

	public void LevelWon()
	{
		// In the moving mode the ball carries on to the end tile and wins there itself.
		if (typeOfThisLevel != 2)
			StartCoroutine(Won(true));
	}

	IEnumerator Won(bool roll)
	{
		SetPlaying(false);
		panelBlockingButtons.SetActive(true);
		BallScript b = ball.GetComponent<BallScript>();
		b.moving = true; //no pause from the path's completion until the won panel (GFM.PauseGame)
		yield return UIM.StartCoroutine(UIM.AnimGoOrComplCoroutine(false));
		if (roll)
		{
			b.speed = 4;
			yield return b.StartCoroutine(b.Roll());
			b.moving = true;
		}
		if (typeOfThisLevel != 1)
			collectedStars = movesHistory.Count <= LLM.movesForThreeStars ? 3 : movesHistory.Count <= LLM.movesForTwoStars ? 2 : 1;

		if (typeOfThisLevel == 0)
			yield return GFM.StartCoroutine(GFM.SaveClassic());
		else if (typeOfThisLevel == 1)
			yield return GFM.StartCoroutine(GFM.SaveStar());
		else
			yield return GFM.StartCoroutine(GFM.SaveMoving());
		yield return GFM.StartCoroutine(GFM.ReloadLevelMenus());
		yield return UIM.StartCoroutine(UIM.ShowGameWon()); //turns panelBlockingButtons off
		b.moving = false;
	}

	//the undo: the last move's tile slides back
	public void BackupFromMove()
	{
		if (movesHistory.Count == 0)
			return;
		foreach (GameObject g in gameTiles) //not while a tile is still sliding
			if (g != null && Vector3.Distance(g.transform.localPosition, new Vector3(Mathf.RoundToInt(g.transform.localPosition.x), Mathf.RoundToInt(g.transform.localPosition.y))) > 0)
				return;
		MovesHistory last = movesHistory[movesHistory.Count - 1];
		movesHistory.RemoveAt(movesHistory.Count - 1);
		TileOf(last.id).MoveMe(dirs[(last.move + 2) % 4], true, this);
	}

	public IEnumerator PositionHintObjects()
	{
		enabledHint = true;
		List<List<MovesHistory>> hints = typeOfThisLevel == 0 ? HintsManager.classicHintsList : typeOfThisLevel == 1 ? HintsManager.starHintsList : HintsManager.movingHintsList;
		foreach (MovesHistory h in hints[thisLevelID])
		{
			if (typeOfThisLevel == 2)
				movingMove = h;
			else
				move = h;
			hand.transform.position = TileOf(h.id).transform.position;
			hand.transform.rotation = Quaternion.Euler(0, 0, -90 * h.move);
			hand.SetActive(true);
			hintMove = false;
			while (!hintMove) //set by the swipe and tile code when the move is made
			{
				if (!enabledHint) //HideHint
					yield break;
				yield return null;
			}
		}
		HideHint();
		if (PathFinder()) //the board can differ from the solution (a step back during the first level's hint)
			LevelWon();
	}

	public void HideHint()
	{
		hand.SetActive(false);
		enabledHint = false; //ends PositionHintObjects
	}
}
