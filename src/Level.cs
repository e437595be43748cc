using System;
using System.Collections.Generic;

/// <summary>
/// One level as read from the level files. A tile's gameId is its index in tiles.
/// </summary>
[Serializable]
public class Level {

	public int size; //cells a side, 4 or 5
	public int movesForThreeStars;
	public int movesForTwoStars;
	public float timeToStart; //moving mode: seconds before the ball sets off
	public List<LevelTile> tiles;
}
