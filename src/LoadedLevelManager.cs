using UnityEngine;

/// <summary>
/// The level on the board: builds level GM.thisLevelID of a mode from the pools and the start and
/// end tiles, and takes it down again.
/// </summary>
public class LoadedLevelManager : MonoBehaviour
{
	public GameManager GM;
	public SizeManager sizeManager;
	public Corners corners;
	public Straights straights;
	public Emptys emptys;
	public GameObject startTile;
	public GameObject endTile;

	public int sizeOfGame;
	public int movesForThreeStars;
	public int movesForTwoStars;
	public int bestMoves;
	public float timeToStart;

	public void CreateClassicLevel()
	{
		// GM.thisLevelID indexes both the level list and the save list, so both need an entry for
		// it.
		CreateLevel(LevelManager.classicLevelsList[GM.thisLevelID], SaveManager.ReturnSaveFile().classicLevelsSave[GM.thisLevelID]);
	}

	public void CreateStarLevel()
	{
		CreateLevel(LevelManager.starLevelsList[GM.thisLevelID], SaveManager.ReturnSaveFile().starLevelsSave[GM.thisLevelID]);
	}

	public void CreateMovingLevel()
	{
		CreateLevel(LevelManager.movingLevelsList[GM.thisLevelID], SaveManager.ReturnSaveFile().movingLevelsSave[GM.thisLevelID]);
	}

	void CreateLevel(Level level, OneSaveLevel save)
	{
		sizeOfGame = level.size;
		sizeManager.SetSize(sizeOfGame);
		GM.gameTiles = new GameObject[sizeOfGame, sizeOfGame]; //null = free cell

		for (int i = 0; i < level.tiles.Count; i++)
		{
			LevelTile lt = level.tiles[i];
			GameObject tile = null;
			// Type codes: 1 empty, 2 start, 3 end, 4 straight, 5 corner. Any other code, or a pool
			// whose CheckCount fails, leaves the cell null.
			if (lt.type == 2 || lt.type == 3) //the one start or end tile
			{
				tile = lt.type == 2 ? startTile : endTile;
				tile.SetActive(true);
				tile.transform.localPosition = new Vector3(lt.x, lt.y);
				// Start and end tiles are never movable, whatever the level says.
				tile.GetComponent<Tiles>().movable = false;
				tile.GetComponent<Tiles>().rotation = lt.rotation;
			}
			else if (lt.type == 4 && straights.CheckCount())
				tile = straights.CreateTile(lt.x, lt.y, lt.rotation, lt.movable);
			else if (lt.type == 5 && corners.CheckCount())
				tile = corners.CreateTile(lt.x, lt.y, lt.rotation, lt.movable);
			else if (lt.type == 1 && emptys.CheckCount())
				tile = emptys.CreateTile(lt.x, lt.y, lt.rotation, lt.movable);
			if (tile == null)
				continue;

			Tiles t = tile.GetComponent<Tiles>();
			t.gameId = i;
			t.star = lt.star;
			t.sliding = false; //a slide that the last level's end cut off
			t.CheckEverything();
			t.ShowTile();
			// lt.x and lt.y must lie within 0..size-1, or this throws.
			GM.gameTiles[lt.x, lt.y] = tile;
		}

		movesForThreeStars = level.movesForThreeStars;
		movesForTwoStars = level.movesForTwoStars;
		bestMoves = save.moves;
		// A hint has set it to 0 before its restart, and that holds.
		if (!GM.enabledHint)
			timeToStart = level.timeToStart;

		// This runs after the tiles are placed, so the start tile is already on its cell.
		GM.ball.transform.position = startTile.transform.position;
	}

	public void DestroyLevel()
	{
		corners.ResetAllTiles();
		straights.ResetAllTiles();
		emptys.ResetAllTiles();
		startTile.SetActive(false);
		endTile.SetActive(false);
		// Uses the last level's size; CreateLevel makes a new array anyway.
		GM.gameTiles = new GameObject[sizeOfGame, sizeOfGame];
	}
}
