using System;

/// <summary>
/// The saved state of one level.
/// </summary>
[Serializable]
public class OneSaveLevel {

	public int locked; //1 locked, 0 open
	public int stars; //0 to 3
	public int moves; //best moves, 0 = not solved yet
}
