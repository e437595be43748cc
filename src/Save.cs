using System;
using System.Collections.Generic;

/// <summary>
/// The whole saved progress, kept by SaveManager in save.json.
/// </summary>
[Serializable]
public class Save {

	public int numberOfHints;
	public float hintsTimer; //seconds counted toward the next free hint
	public int totalClassicStars;
	public int totalStarStars;
	public int totalMovingStars;
	public int nextClassicLevel; //1-based number of the newest open level, 0 = the mode is locked
	public int nextStarLevel;
	public int nextMovingLevel;
	/// <summary>
	/// Each list needs an entry for every level of its mode, since CreateLevel reads it by
	/// GM.thisLevelID.
	/// </summary>
	public List<OneSaveLevel> classicLevelsSave; //one entry a level, index = level id
	public List<OneSaveLevel> starLevelsSave;
	public List<OneSaveLevel> movingLevelsSave;
}
