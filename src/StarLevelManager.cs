using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Manages the star mode menu: fills the 20-level panels, updates star counts and sets the badge
/// state. The star mode is open from the start, so it has no lock.
/// </summary>
public class StarLevelManager : MonoBehaviour {

	//Other stuff
	public GameFlowManager GFM;
	public TwentyLevelsManager[] twentyLevelParents;
	public int totalStarStars;
	public int totalStarLevels;
	/// <summary>
	/// 1-based number of the next level to unlock.
	/// </summary>
	public int nextStarLevel; //cheeky variable to save needing to find the level to unlock by looping through all the levels
	public int usedPanels;

	//Menu objects referenced
	public Text starsInMenu;
	public Text starsInMainMenu;
	public GameObject badge;

	public void Init ()
	{
		//disable all of the menu panels to begin with
		foreach (TwentyLevelsManager temp in twentyLevelParents)
		{
			temp.gameObject.SetActive (false);
		}
	}

	public void Refresh ()
	{
		int totalLevels = totalStarLevels; //take out the total levels count
		
		//enable the appropriate level menus - 20 levels per panel
		int tempInd = 0;
		int tempStarsUnlocked = nextStarLevel; //how many levels are currently unlocked
		
		// Turns on one panel for every 20 levels; the last panel takes the rest, e.g. 45 levels
		// give panels of 20, 20 and 5.
		while (totalLevels > 0)
		{
			//check if we have enough panels available
			if (twentyLevelParents[tempInd] == null)
				throw new Exception("MISSING TWENTY LEVELS PARENT GAMEOBJECT!");
			
			
			//how many lvels on this level menu
			int tempHolder;
			
			//take away 20 at a time or all the rest
			if (totalLevels > 20 )
			{
				tempHolder = 20;
			}
			else
			{
				tempHolder = totalLevels;
			}
			
			
			//enable the relevant panel
			twentyLevelParents[tempInd].gameObject.SetActive (true);
			
			//set which could this be for controls being in the appropriate places
			twentyLevelParents[tempInd].startingIndex = tempInd*20+1; //this is so that the lock status and hints can be read suitably
			
			//load the new values needed for the next 20 levels
			twentyLevelParents[tempInd].lastUnlockedTile = tempStarsUnlocked;
			twentyLevelParents[tempInd].wantedTiles = tempHolder; //how many tiles should we unhide
			twentyLevelParents[tempInd].Refresh ();
			
			//increment to the next
			tempInd++;
			totalLevels -= 20;
		}
		
		//set the stars texts that is visible in the main menu
		starsInMenu.text = totalStarStars.ToString();
		starsInMainMenu.text = totalStarStars.ToString() + " / " + totalStarLevels*3;
		
		//the last used menu panel
		usedPanels = tempInd;

		//no lock in this mode, so the badge is set here
		if (GFM.completedStarLevels) //it done completed
		{
			badge.SetActive (true);
		}
		else //not completed
		{
			badge.SetActive (false);
		}
	}

	//sets the state of the levels (menus select which ones to use)
	public void SetLevels (List<OneSaveLevel> savedLevels)
	{
		int howManyLevelsHadBeenSet = 0;
		for (int i = 0; i < savedLevels.Count; i++)
		{

			// Moves to the next panel every 20 saved levels; index i lands in slot i - 20 * panel,
			// e.g. 43 lands in panel 2, slot 3.
			if (i > 0 && i%20 == 0)
			{
				howManyLevelsHadBeenSet++;
			}

			//Set the appropriate status for the level
			bool tempBool;
			if (savedLevels[i].locked == 1)
				tempBool = true;
			else
				tempBool = false;
			
			// Star counts from the save are limited to 3, and the saved level data is updated as
			// well.
			if (savedLevels[i].stars > 3) //so that the level is not a shit if it was save incorrectly
				savedLevels[i].stars = 3;
			
			twentyLevelParents[howManyLevelsHadBeenSet].twentyLevels[i-(20*howManyLevelsHadBeenSet)].SetParameters(savedLevels[i].stars, 1, tempBool);
		}
	}
}
