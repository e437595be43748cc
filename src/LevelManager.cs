using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the levels of the three modes. They ship in Resources/Levels and are copied to
/// persistentDataPath/Levels on a first run, from where LoadLevels reads them.
/// </summary>
public class LevelManager : MonoBehaviour {

	public static List<Level> classicLevelsList;
	public static List<Level> starLevelsList;
	public static List<Level> movingLevelsList;

	static string[] modes = { "classic", "star", "moving" };
	static string[] types = { "empty", "start", "end", "straight", "corner" }; //index + 1 = Tiles.id

	//prepares the level data fresh from what ships with the game
	public IEnumerator FirstStart ()
	{
		Directory.CreateDirectory (Application.persistentDataPath + "/Levels");
		foreach (string mode in modes)
			File.WriteAllText (Application.persistentDataPath + "/Levels/" + mode + ".txt", Resources.Load<TextAsset> ("Levels/" + mode).text);
		yield return null;
	}

	public void LoadLevels ()
	{
		classicLevelsList = ReadLevels ("classic");
		starLevelsList = ReadLevels ("star");
		movingLevelsList = ReadLevels ("moving");
	}

	//"level SIZE THREE TWO DELAY" starts a level, then "TYPE X Y ROTATION MOVABLE STAR" a tile; blank lines between levels
	static List<Level> ReadLevels (string mode)
	{
		List<Level> levels = new List<Level> ();
		foreach (string line in File.ReadAllLines (Application.persistentDataPath + "/Levels/" + mode + ".txt"))
		{
			string[] w = line.Split (' ');
			if (w[0] == "level")
			{
				Level level = new Level ();
				level.size = int.Parse (w[1]);
				level.movesForThreeStars = int.Parse (w[2]);
				level.movesForTwoStars = int.Parse (w[3]);
				level.timeToStart = float.Parse (w[4], CultureInfo.InvariantCulture);
				level.tiles = new List<LevelTile> ();
				levels.Add (level);
			}
			else if (w.Length == 6)
			{
				LevelTile tile = new LevelTile ();
				tile.type = System.Array.IndexOf (types, w[0]) + 1;
				tile.x = int.Parse (w[1]);
				tile.y = int.Parse (w[2]);
				tile.rotation = int.Parse (w[3]);
				tile.movable = w[4] == "1";
				tile.star = w[5] == "1";
				levels[levels.Count - 1].tiles.Add (tile);
			}
		}
		return levels;
	}
}
