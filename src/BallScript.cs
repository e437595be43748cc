using System.Collections;
using UnityEngine;

/// <summary>
/// The ball: rolls from the start tile, tile to tile along the exits, half a tile at a time (edge to
/// centre, centre to edge), at speed tiles per second of game time.
/// </summary>
public class BallScript : MonoBehaviour
{
	public GameManager GM;
	public bool moving; //while it rolls, and from a win until the won panel (no pause then)
	public float speed = 1; //tiles per second
	public Tiles tile; //the tile under the ball

	Vector2 cell; //the cell of that tile

	public void Faster() //the game UI's faster button: twice the moving mode's 1 tile per second
	{
		speed = 2;
	}

	//Rolls until the end tile (its centre) or until no tile carries it on (at the edge it leaves by).
	public IEnumerator Roll()
	{
		moving = true;
		GM.GFM.AM.ballSoundSource.Play();
		Enter(GM.LLM.startTile.GetComponent<Tiles>());
		int exit = GM.Exit(tile, -1);
		while (true)
		{
			tile.usedExit = exit;
			yield return StartCoroutine(Leg(exit));
			// A slide under way ends first: the board holds its tile only then (GM.gameTiles).
			while (Sliding())
				yield return null;
			Tiles next = GM.Next(tile, exit);
			if (next == null)
				break;
			tile.playing = GM.playing;
			Enter(next);
			yield return StartCoroutine(Leg(-1));
			if (GM.typeOfThisLevel == 1 && tile.starObj != null && tile.starObj.activeSelf) //star mode: collect it
			{
				GM.collectedStars++;
				tile.starObj.SetActive(false);
				GM.UIM.CollectStar(Camera.main.WorldToScreenPoint(tile.starObj.transform.position));
			}
			if (tile.id == 3)
				break;
			exit = GM.Exit(tile, (exit + 2) % 4);
		}
		moving = false;
		GM.GFM.AM.StopBallSound();
	}

	bool Sliding()
	{
		foreach (GameObject g in GM.gameTiles)
			if (g != null && g.GetComponent<Tiles>().sliding)
				return true;
		return false;
	}

	void Enter(Tiles t)
	{
		tile = t;
		tile.playing = false; //cannot be slid away under the ball
		cell = new Vector2(Mathf.RoundToInt(t.transform.localPosition.x), Mathf.RoundToInt(t.transform.localPosition.y));
	}

	//half a tile, to the tile's edge e or to its centre (-1); the points move with the tile
	IEnumerator Leg(int e)
	{
		float size = 2 * Vector3.Distance(transform.position, Point(e));
		while (transform.position != Point(e))
		{
			transform.position = Vector3.MoveTowards(transform.position, Point(e), size * speed * Time.deltaTime);
			// The tile under the ball dragged off its cell goes back (SwipeManager).
			if (Vector2.Distance(tile.transform.localPosition, cell) > 0.05f)
				GM.GFM.revertMoveInMovingMode = true;
			yield return null;
		}
	}

	Vector3 Point(int e)
	{
		if (e < 0)
			return tile.transform.position;
		return tile.transform.TransformPoint(GameManager.dirs[e] * 0.5f);
	}

	//moving mode with a hint: the hand stays on the hint's tile while it slides
	public void RefreshHintPositionOnTile()
	{
		GM.hand.transform.position = GM.TileOf(GM.movingMove.id).transform.position;
	}
}
