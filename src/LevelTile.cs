using System;

/// <summary>
/// One tile of a level; type as Tiles.id (1 empty, 2 start, 3 end, 4 straight, 5 corner).
/// </summary>
[Serializable]
public class LevelTile {

	public int type;
	public int x;
	public int y;
	public int rotation;
	public bool movable;
	public bool star;
}
