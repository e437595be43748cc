using UnityEngine;

/// <summary>
/// One menu panel of 20 level buttons: shows the ones in use, numbers them from startingIndex and
/// redraws them.
/// </summary>
public class TwentyLevelsManager : MonoBehaviour {

	public LevelSelectionButton[] twentyLevels;
	public int startingIndex; //number of the first level on this panel
	public int lastUnlockedTile; //the mode's next level number, 0 when locked
	public int wantedTiles; //how many buttons are in use
	public int mode; //0 classic, 1 star, 2 moving

	public void Refresh ()
	{
		for (int i = 0; i < twentyLevels.Length; i++)
		{
			twentyLevels[i].gameObject.SetActive (i < wantedTiles);
			twentyLevels[i].id = startingIndex + i;
			twentyLevels[i].mode = mode;
			twentyLevels[i].RefreshButton ();
		}
	}
}
