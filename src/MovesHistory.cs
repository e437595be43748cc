using System;

/// <summary>
/// One move of a tile: id is the tile's gameId, move the direction (0 up, 1 right, 2 down, 3 left).
/// </summary>
[Serializable]
public class MovesHistory {

	public int id;
	public int move;

	public MovesHistory (int id, int move)
	{
		this.id = id;
		this.move = move;
	}
}
