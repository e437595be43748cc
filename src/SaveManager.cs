using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the player's progress in memory and in persistentDataPath/save.json. Callers take the save
/// with ReturnSaveFile, change it and hand it back to SaveSaveFile.
/// </summary>
public static class SaveManager {

	static Save save;

	static string SavePath ()
	{
		return Application.persistentDataPath + "/save.json";
	}

	//makes the save file when there is none: every level locked but the first of each mode, only the star mode open
	public static IEnumerator CreateSaveFile ()
	{
		if (File.Exists (SavePath ()))
			yield break;

		Save newSave = new Save ();
		newSave.numberOfHints = 3;
		newSave.nextStarLevel = 1;
		newSave.classicLevelsSave = new List<OneSaveLevel> ();
		newSave.starLevelsSave = new List<OneSaveLevel> ();
		newSave.movingLevelsSave = new List<OneSaveLevel> ();
		AddLevels (newSave.classicLevelsSave, LevelManager.classicLevelsList.Count);
		AddLevels (newSave.starLevelsSave, LevelManager.starLevelsList.Count);
		AddLevels (newSave.movingLevelsSave, LevelManager.movingLevelsList.Count);
		SaveSaveFile (newSave);
	}

	//reads the save; on a first run of a new version it also adds the new levels, keeping all progress
	public static IEnumerator LoadSaveFile (bool firstRun)
	{
		save = JsonUtility.FromJson<Save> (File.ReadAllText (SavePath ()));

		if (firstRun)
		{
			UpdateMode (save.classicLevelsSave, LevelManager.classicLevelsList.Count, ref save.nextClassicLevel);
			UpdateMode (save.starLevelsSave, LevelManager.starLevelsList.Count, ref save.nextStarLevel);
			UpdateMode (save.movingLevelsSave, LevelManager.movingLevelsList.Count, ref save.nextMovingLevel);
			SaveSaveFile (save);
		}
		yield break;
	}

	public static Save ReturnSaveFile ()
	{
		return save;
	}

	public static void SaveSaveFile (Save newSave)
	{
		save = newSave;
		File.WriteAllText (SavePath (), JsonUtility.ToJson (save));
	}

	//appends a locked entry for each level the mode's save lacks (the very first level of a mode is open)
	static void AddLevels (List<OneSaveLevel> levels, int count)
	{
		while (levels.Count < count)
		{
			OneSaveLevel level = new OneSaveLevel ();
			if (levels.Count > 0)
				level.locked = 1;
			levels.Add (level);
		}
	}

	//adds the new levels of a mode; in an open mode the first new one opens when the level before it is solved
	static void UpdateMode (List<OneSaveLevel> levels, int count, ref int nextLevel)
	{
		int oldCount = levels.Count;
		AddLevels (levels, count);

		if (nextLevel > 0 && oldCount > 0 && oldCount < count && levels[oldCount - 1].moves > 0)
		{
			levels[oldCount].locked = 0;
			nextLevel = oldCount + 1;
		}
	}
}
