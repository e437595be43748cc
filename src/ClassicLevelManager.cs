using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Manages the classic mode menu: fills the 20-level panels, updates star counts and sets the lock,
/// offer and badge state.
/// </summary>
public class ClassicLevelManager : MonoBehaviour {

	//Other stuff
	public GameFlowManager GFM;
	public TwentyLevelsManager[] twentyLevelParents;
	public int totalClassicStars;
	public int totalClassicLevels;
	/// <summary>
	/// 1-based number of the next level to unlock; 0 means the mode is still locked.
	/// </summary>
	public int nextClassicLevel; //cheeky variable to save needing to find the level to unlock by looping through all the levels
	public int usedPanels;

	//Menu objects referenced
	public Text starsInMenu;
	public Text starsInMainMenu;
	public GameObject lockPanel;
	public GameObject playBtn;
	public GameObject badge;

	//lock conditions
	public int totalStars; //from all the levels
	public int requiredStars; //the required stars to unlock the mode
	public Text starsOnLock;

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
		int totalLevels = totalClassicLevels; //take out the total levels count
		
		//enable the appropriate level menus - 20 levels per panel
		int tempInd = 0;
		int tempStarsUnlocked = nextClassicLevel; //how many levels are currently unlocked
		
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
		starsInMenu.text = totalClassicStars.ToString();
		starsInMainMenu.text = totalClassicStars.ToString() + " / " + totalClassicLevels*3;
		
		//the last used menu panel
		usedPanels = tempInd;
	}

	public void CheckLockAndBadge ()
	{
		//locked - for when no mode is unlocked, the total stars will be 0, so i have to disiable it manually
		//only while the first level is locked, if its unlocked, then that means that the special offer is open and then its fine
		if ((totalStars < requiredStars || totalStars == 0) && nextClassicLevel == 0)
		{
			lockPanel.SetActive (true); //lck it down
			playBtn.SetActive (false); //turn off the playbutton
			starsOnLock.text = totalStars.ToString() + " / " + requiredStars.ToString();
		}
		else
		{
			// If the stars from the level just finished pushed the total over the requirement, the
			// unlock is marked for the UI and the panel is left as it is this time.
			if (totalStars - GFM.GM.collectedStars < requiredStars && nextClassicLevel == 0) //we just unlocked it, so lets show a cool message?
			{
				GFM.unlockClassicMode = true;
			}
			else //unlocked
			{
				lockPanel.SetActive (false);
				playBtn.SetActive (true);
			}

			//this is for the case if all the classic levels have been completed by some weirdness, but the game is still locked
			if (nextClassicLevel == 0)
				nextClassicLevel = 1;
		}

		//Check if this mode should show a special offer to open the next one
		if (Mathf.Abs (totalStars - requiredStars)<= 20 && nextClassicLevel == 0 && !GFM.unlockClassicMode)
			{
			GFM.showClassicOffer = true;
			}
		
		if (GFM.completedClassicLevels) //it done completed
		{
			badge.SetActive (true);
		}
		else //not completed
		{
			badge.SetActive (false);
		}
		Refresh ();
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
			
			twentyLevelParents[howManyLevelsHadBeenSet].twentyLevels[i-(20*howManyLevelsHadBeenSet)].SetParameters(savedLevels[i].stars, 0, tempBool);
		}
	}
}
