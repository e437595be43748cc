using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Assets.SimpleAndroidNotifications;

/// <summary>
/// Central coordinator for startup, level loading, restarts, hints, saving progress, pausing and
/// the reminder notification. Most work runs as coroutines so screens and level objects get frames
/// to settle between steps.
/// </summary>
public class GameFlowManager : MonoBehaviour {

	//Basic managers
	[Header("Basic managers")]
	public LevelManager LM;
	public HintsManager HM;
	public UIManager UIM;
	public GameManager GM;
	public LocalizationManager LcM;
	public ResolutionManager RM;
	public AudioManager AM;
	public SwipeManager SM;

	//Level managers
	[Header("Level managers")]
	public LoadedLevelManager LLM;
	public ClassicLevelManager CLM;
	public StarLevelManager SLM;
	public MovingLevelManager MLM;

	public ScrollRectScript CSRS;
	public StarScrollRectScript SSRS;
	public MovingScrollRectScript MSRS;

	public GameObject splashScreen;
	public GameObject loadingBar;
	public GameObject loadingText;
	public GameObject gameParent; //all of the objects related to the game parent

	//Basic other
	public int starsForClassicMode; //required stars for classic mode to appear
	public int starsForMovingMode; //required stars for moving mode to appear
	public int totalStars; //total current stars obtained
	public bool completedClassicLevels; //flag if the classic mode is completed
	public bool completedStarLevels; //flag if the star mode is completed
	public bool completedMovingLevels; //flag if the moving mode is completed
	public bool unlockClassicMode; //flag if the classic mode is unlocked - enables the appropriate menu
	public bool unlockMovingMode; //flag if the moving mode is unlocked - enables the appropriate menu
	public bool revertMoveInMovingMode; //flag is the levels have the moving tile unlock option
	public bool levelFullyLoaded = false; //flag that the level is fully loaded, so that it doesnt fade in while loading (eg. in the future)
	public bool gamePaused; //flag if the game is paused
	public bool showClassicOffer; //flag to open the special offer for classic mode
	public bool showMovingOffer; //flag to open the special offer for moving mode
	private bool gameStarted; //flag that the menu is generated

	//Ad related stuff
	[Header("Ads")]
	public float lastInterstitial;
	public float lastSpecialOffer;
	public int specialOfferTimeout;
	public int interstitialTimeout = 90;
	public bool hintReward;
	public bool threeHints;
	public bool showRateUs;
	public bool wasInStore;
	public bool rewardInThisGame;

	//Analytics
	[Header("Analytics")]
	public int lastUnlockedMode1;
	public int lastUnlockedMode2;
	public int lastUnlockedMode3;
	public int gamesPlayedMode1;
	public int gamesPlayedMode2;
	public int gamesPlayedMode3;

	//Other stuff
	[Header("Other stuff")]
	public bool allSounds = true;
	public bool music = true;
	public bool sounds = true;
	public bool notifications = true;
	string allSoundsKey = "allSounds";
	string musicKey = "music";
	string soundsKey = "sounds";
	string languageKey = "language";
	/// <summary>
	/// PlayerPrefs key holding the game version last seen; compared against version to detect a
	/// first run after an update.
	/// </summary>
	string firstRunKey = "firstRun";
	/// <summary>
	/// Raising this number makes the next launch count as a first run, which reruns the level and
	/// hint first-start setup.
	/// </summary>
	int version = 7;

	public bool GameStarted
	{
		get { return gameStarted; }
		set { gameStarted = value; }
	}

	// Use this for initialization
	void Start () {

		Application.targetFrameRate = 60;

		//enable the splashscreen, and loading bars to make sure we dont see any weridness while loading and to match the theme
		splashScreen.SetActive(true);
		loadingBar.SetActive(true);
		loadingText.SetActive(true);

		Input.multiTouchEnabled = false;

		gameStarted = false; //the game loading flag

		gameParent.SetActive(true); //turn the game back on

		StartCoroutine(Initialization()); //do the whole initialization of menu levels and game stuff
		StartCoroutine(SplashHideAfterGameLoading()); //hide the splash screen after the game loading is complete
	}

	public void LoadLevel(LevelSelectionButton btn)
	{
		levelFullyLoaded = false; //level loading flag

		StartCoroutine(LoadLevelCoroutine(btn)); //start the coroutine with a new level selected
	}

	IEnumerator LoadLevelCoroutine(LevelSelectionButton btn) //loads the current level requested
	{
		UIM.TriggerGame(); //toggle the game and menus
		UIM.HideMenus();

		GM.InitiateLevel(btn.mode, btn.id); //load a level based on the mode of it and ids

		// Waits one frame so the objects created by InitiateLevel exist before the fade-in starts.
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(UIM.AnimGoOrComplCoroutine(true)); //fade it in

		// Restart, the levels menu button and Escape-to-pause all check this flag, so it must stay
		// false until the fade-in finishes.
		levelFullyLoaded = true; //mark that level is now fully loaded - cannot restart while this quy happens
	}

	IEnumerator Initialization () //generates the menus and the levels and whatnot
	{
		// Must run before anything else reads the save, because its result decides whether levels
		// and hints are rebuilt and how the save file is loaded.
		bool firstRun = CheckFirstRun(); //check if this is a first run for this version of the game

		//check the screen resolutiona and orientation
		yield return StartCoroutine(RM.CheckResolution());

		//Load and select language
		LcM.Init();
		// Default sound keys are written here so that LoadSoundStates further down never reads a
		// missing key as 0, which would mean muted.
		CheckIfSoundExists();
		if (!CheckIfLanguageExists())
			LcM.FirstStart();
		else
			LoadLanguage();

		//Load levels and hints - this initiates the levels and loads them into the memory, preparara for the save file or first start all done
		if (firstRun) 
		{
			// On a first run the level and hint data are prepared before they are loaded, so the
			// load step reads fresh data.
			yield return StartCoroutine(LM.FirstStart());
			LM.LoadLevels();
			yield return StartCoroutine(HM.FirstStart());
			HM.LoadHints();
		}
		else
		{
			LM.LoadLevels();
			HM.LoadHints();
		}

		//create a save file for the first time
		yield return StartCoroutine(SaveManager.CreateSaveFile());

		//load a save file based on the saved first run
		yield return StartCoroutine(SaveManager.LoadSaveFile(firstRun));

		//load any additional settings like sounds, hints from the save file
		Save tempSave = SaveManager.ReturnSaveFile();
		// The hint count comes from the save file, not PlayerPrefs; it is set before HintsTimer
		// starts so the timer counts from the stored value.
		HM.currentHintCount = tempSave.numberOfHints;
		LoadSoundStates();
		StartCoroutine(HM.HintsTimer());

		//reload the individual level menus based on save file had it been loaded - setting their positions and win,lock conditions etc.
		yield return StartCoroutine(ReloadLevelMenus());

		//load sounds and music
		yield return StartCoroutine(AM.InitializeSoundsAndMusic());

		//Mark the game started so that the loading screen can hide itself
		gameStarted = true;

		//Notification stuff
		if (!PlayerPrefs.HasKey("notifON"))
		{
			PlayerPrefs.SetInt("notifON", 1);
			notifications = true;
		}
		else if (PlayerPrefs.GetInt("notifON") == 1)
		{
			notifications = true;
		}
		else
		{
			notifications = false;
			NotificationManager.CancelAll();
		}

		UIM.SetNotificationStuff();

		// A reminder is only scheduled when none is recorded or the recorded 24-hour time has
		// passed, so relaunching does not stack reminders.
		if (!PlayerPrefs.HasKey("notif") || (PlayerPrefs.HasKey("notif") && DateTime.Now > DateTime.Parse(PlayerPrefs.GetString("notif"), CultureInfo.InvariantCulture)))
			Send24HourNotification();

		yield return new WaitForSeconds(0.2f);
		yield return StartCoroutine(UIM.ShowMainMenuButtons()); //show the main menu buttons
	}

	//Checks if this instance is a first start after being updated from previous version. Deletes all old save files if required
	bool CheckFirstRun()
	{
		// Returns true on a fresh install and whenever the stored version is lower than version;
		// in both cases the current version is stored, so the next launch returns false.
		if (!PlayerPrefs.HasKey(firstRunKey))
		{
			PlayerPrefs.SetInt(firstRunKey, version);
			return true;
		}
		else if (PlayerPrefs.GetInt(firstRunKey) < version)
		{
			PlayerPrefs.SetInt(firstRunKey, version);
			return true;
		}
		else

		return false;
	}

	//Keeps the splash screen open, while the game is not fully generated, fading out the loading bars afterwards
	IEnumerator SplashHideAfterGameLoading ()
	{
		// Waits for Initialization to set gameStarted before any fading starts.
		while (gameStarted == false)
		{
			yield return null;
		}

		// Alpha drops by delta*2 per frame while t counts up to 1, so the images are fully
		// transparent after about 0.5 s and the loop keeps running until 1 s has passed.
		float t = 0; //prepare the fueding coroutine for the loading bit

		//Fades out the loading bars and the loading text
		while (t < 1)
		{
			float delta = Time.deltaTime;
			loadingBar.GetComponent<Image>().color -= new Color(0,0,0,delta*2);
			loadingText.GetComponent<Text>().color -= new Color(0,0,0,delta*2);

			splashScreen.GetComponent<Image>().color -= new Color(0,0,0,delta*2);

			t += delta;
			yield return null;
		}

		//Disable the object altogether
		splashScreen.SetActive(false);
		loadingBar.SetActive(false);
		loadingText.SetActive(false);

		yield break; //finish the coroutine
	}

	/// <summary>
	/// Rebuilds all three mode menus from the save file. Stars must be loaded for every mode before
	/// CheckLocksAndBadges, because the lock checks add up stars across all modes.
	/// </summary>
	public IEnumerator ReloadLevelMenus()
	{
		Save tempSave = SaveManager.ReturnSaveFile();
		LoadAndCheckStarLevels(tempSave);
		LoadAndCheckClassicLevels(tempSave);
		LoadAndCheckMovingLevels(tempSave);

		//fix a sound bug from having down sounds for no reason
		SaveOnlySound();

		//save any other additional settings like sounds, hints from the save file
		HM.currentHintCount = tempSave.numberOfHints;
		// The current hint timer is written into the same save object that is stored at the end,
		// so the timer value is kept.
		tempSave.hintsTimer = HM.timeFromStart;

		yield return new WaitForEndOfFrame();

		CheckLocksAndBadges();

		yield return null;
		SaveManager.SaveSaveFile(tempSave);
	}

	/// <summary>
	/// Any stored value other than 1 reads as off.
	/// </summary>
	void LoadSoundStates () //toggles the appropriate sound volumes ON
	{
		if (PlayerPrefs.GetInt(allSoundsKey) == 1)
			allSounds = true;
		else
			allSounds = false;

		if (PlayerPrefs.GetInt(musicKey) == 1)
			music = true;
		else
			music = false;

		if (PlayerPrefs.GetInt(soundsKey) == 1)
			sounds = true;
		else
			sounds = false;

		UIM.ReloadSoundStates();
	}

	void CheckIfSoundExists()
	{
		if (!PlayerPrefs.HasKey(allSoundsKey)) //all sounds
			PlayerPrefs.SetInt(allSoundsKey, 1);
		if (!PlayerPrefs.HasKey(musicKey)) //music
			PlayerPrefs.SetInt(musicKey, 1);
		if (!PlayerPrefs.HasKey(soundsKey)) //sound
			PlayerPrefs.SetInt(soundsKey, 1);
	}

	public void SaveOnlySound() //saving sounds
	{
		if (allSounds)	
			PlayerPrefs.SetInt(allSoundsKey, 1);	
		else	
			PlayerPrefs.SetInt(allSoundsKey, 0);
		
		if (music)	
			PlayerPrefs.SetInt(musicKey, 1);
		else	
			PlayerPrefs.SetInt(musicKey, 0);
		
		if (sounds)	
			PlayerPrefs.SetInt(soundsKey, 1);	
		else	
			PlayerPrefs.SetInt(soundsKey, 0);
		
		PlayerPrefs.Save();
	}

	void LoadLanguage()
	{
		LcM.ChangeLanguagetTo(PlayerPrefs.GetInt(languageKey));
		return;
	}

	public void SaveOnlyLanguage(int language)
	{
		PlayerPrefs.SetInt(languageKey, language);
	}

	bool CheckIfLanguageExists()
	{
		if (!PlayerPrefs.HasKey(languageKey))
		{
			// The stored default language is 1, but it returns false so FirstStart runs instead of
			// LoadLanguage on this launch.
			PlayerPrefs.SetInt(languageKey, 1);
			return false;
		}
		else
			return true;

		
	}

	public void TriggerNotifications() //toggles the notifications on and off
	{
		if (notifications)
		{
			notifications = false;
			NotificationManager.CancelAll();
			PlayerPrefs.SetInt("notifON", 0);
		}
		else
		{
			notifications = true;
			PlayerPrefs.SetInt("notifON", 1);
		}

		UIM.SetNotificationStuff();
	}
	
	//check if the classic levels are completed, unlock/lock the button
	void LoadAndCheckClassicLevels (Save tempSave) //load and recheck the classic levels
	{
		int tempClassic = LevelManager.classicLevelsList.Count;

		//set up the level values
		CLM.totalClassicLevels = tempClassic;
		CLM.totalClassicStars = tempSave.totalClassicStars;
		CLM.nextClassicLevel = tempSave.nextClassicLevel;
		CLM.SetLevels (tempSave.classicLevelsSave);
		CLM.Init ();
		CLM.Refresh(); //refresh will ENABLLE panels that are used already, TWICE based on the levels!
		
		// A mode counts as complete only when every level holds the maximum of 3 stars, e.g. 60
		// levels need 180 stars.
		if (tempClassic*3 == CLM.totalClassicStars)
			completedClassicLevels = true;

		CSRS.InitEverything ();
		// The first panel that holds the next level. Each panel has 20 levels, so next level 21
		// gives panel (20)/20 = 1, and level 20 gives panel 0.
		CSRS.MinPanelId = Mathf.FloorToInt((CLM.nextClassicLevel-1)/20);
		
	}
	
	//check if the star levels are completed, unlock/lock the button
	void LoadAndCheckStarLevels (Save tempSave) //load and recheck the star levels
	{
		int tempStar = LevelManager.starLevelsList.Count;

		//set up the level values
		SLM.totalStarLevels = tempStar;
		SLM.totalStarStars = tempSave.totalStarStars;
		SLM.nextStarLevel = tempSave.nextStarLevel;
		SLM.SetLevels (tempSave.starLevelsSave);
		SLM.Init ();
		SLM.Refresh();
		
		if (tempStar*3 == SLM.totalStarStars)
			completedStarLevels = true;

		SSRS.InitEverything ();
		SSRS.MinPanelId = Mathf.FloorToInt((SLM.nextStarLevel-1)/20);


	}

	void LoadAndCheckMovingLevels (Save tempSave) //load and recheck the moving levels
	{
		int tempMoving = LevelManager.movingLevelsList.Count;

		//set up the level values
		MLM.totalMovingLevels = tempMoving;
		MLM.totalMovingStars = tempSave.totalMovingStars;
		MLM.nextMovingLevel = tempSave.nextMovingLevel;
		MLM.SetLevels (tempSave.movingLevelsSave);
		MLM.Init ();
		MLM.Refresh();
		
		if (tempMoving*3 == MLM.totalMovingStars)
			completedMovingLevels = true;

		MSRS.InitEverything ();
		MSRS.MinPanelId = Mathf.FloorToInt((MLM.nextMovingLevel-1)/20);


	}

	void CheckLocksAndBadges ()
	{
		//Classic stuff	
		CLM.totalStars = CLM.totalClassicStars+SLM.totalStarStars+MLM.totalMovingStars;
		CLM.requiredStars = starsForClassicMode;
		CLM.CheckLockAndBadge();
		
		//Moving stuff
		MLM.totalStars = CLM.totalClassicStars+SLM.totalStarStars+MLM.totalMovingStars;
		MLM.requiredStars = starsForMovingMode;
		MLM.CheckLockAndBadge();
		
		//Star Stuff
		SLM.Refresh();
	}
	
	public void ShowLevelsMenu() //Door open button in game
	{
		if (!levelFullyLoaded) //this means the game is loading and you want to restart, so it will block
			return;

		StartCoroutine(UIM.HideGameWon()); //show the game won in case it was showing that and it was showing that..

		UIM.TriggerGame();
		// menuObjects[0] is the main menu, and level types 0, 1 and 2 map to menus 1, 2 and 3.
		UIM.ShowMenu(GM.typeOfThisLevel+1); //+1 is because the menu object 0 is MAIN MENU and then the mode menus go as 1,2,3
	}

	public void Restart() //Refresh button in game
	{
		if (!levelFullyLoaded) //this means the game is loading and you want to restart, so it will block
			return;

		StartCoroutine(RestartLevel()); //just do the restart of the level coroutine
	}
	
	public void ShowHint() //Hint button
	{
		if (GM.enabledHint) //check if already  hinting (so the user cant spam the button)
			return;
		
		// Level ID 0 is the tutorial: it can show a hint with zero hints left and does not use one
		// up.
		if (HM.currentHintCount > 0 || GM.thisLevelID == 0) //check validity of the hint (if you have any hints and you arent on the first level)
		{
			LLM.timeToStart = 0;
			GM.enabledHint = true;
			
			if (GM.thisLevelID != 0) //that means its not the very first tutorial level
			{
				// The count is lowered and saved before the hint coroutine runs, so quitting
				// during the hint still keeps the lower count.
				HM.currentHintCount--; //decrease the count of the user's available hints
				SaveHintsCount();
				
				StartCoroutine (Hint());
			}
			else
				StartCoroutine(GM.PositionHintObjects());
		}
	}
	
	IEnumerator Hint()
	{
		UIM.EnableDisablingOverlay(true); //block input
		// The hint replays from a fresh level, so the level is rebuilt first; the overlay blocks
		// taps while this happens.
		yield return StartCoroutine(RestartLevel()); //do restart
		UIM.hintsGame.interactable = false;
		UIM.restartGame.interactable = false;
		UIM.stepBack.interactable = false;
		UIM.faster.interactable = false;
		StartCoroutine(GM.PositionHintObjects()); //position the hint objects
		UIM.EnableDisablingOverlay(false); //unblock input
	}
	
	IEnumerator RestartLevel() //restart the full level with unloading and loading back up a whole level
	{
		levelFullyLoaded = false; //level loading flag


		// Play and input are stopped before the level is destroyed, so no ball or swipe events
		// reach objects that are being removed.
		AM.StopBallSound(); //stop the ball sound


		GM.StopPlaying (); //reset the game manager to no playing and shit


		SM.ResetEverything(); //reset the swipe manager and stuff
		yield return new WaitForEndOfFrame();
		
		LLM.DestroyLevel(); //destory the current level
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();

		//Load stuff FROM THE SAVE FILE
		switch (GM.typeOfThisLevel)
		{
		case 0: //classic mode
			LLM.CreateClassicLevel();
			break;
		case 1: //star mode
			LLM.CreateStarLevel();
			break;
		case 2: //moving tile mode
			LLM.CreateMovingLevel();
			break;
		}
		
		GM.RestartLevel(); //reset the current gamemanager level things
		// One frame passes after GM.RestartLevel so the removed-tile list is filled before the
		// level fades in.
		yield return new WaitForEndOfFrame(); //so that the removedtile list is populated
		
		yield return StartCoroutine(UIM.HideGameWon()); //hide the game win ui

	
		//level fades in
		yield return StartCoroutine(UIM.AnimGoOrComplCoroutine(true)); //level fades in
		levelFullyLoaded = true;
	}

	public IEnumerator SaveClassic()
	{
		//Get the saved information of the level
		Save temporarySave = SaveManager.ReturnSaveFile();

		int thisLevelID = GM.thisLevelID;
		int tempMoves = GM.movesHistory.Count;
		// The old star count is read before it can be overwritten, so the mode total can be
		// adjusted by the difference, e.g. going from 1 to 3 stars adds 2.
		int previousStarsOnThisLevel = temporarySave.classicLevelsSave[GM.thisLevelID].stars;


		//Check if the moves are better and save appropriately
		if (temporarySave.classicLevelsSave[thisLevelID].moves == 0 ||  temporarySave.classicLevelsSave[thisLevelID].moves >= tempMoves)
		{
			temporarySave.classicLevelsSave[thisLevelID].moves = tempMoves;
			temporarySave.classicLevelsSave[thisLevelID].stars = GM.collectedStars;
		}

		yield return null; //wait for a frame, just in case...

		// The last level has no next level to unlock; only there is the completion check made.
		if (temporarySave.classicLevelsSave.Count == (thisLevelID+1))
		{

			if (temporarySave.totalClassicStars - previousStarsOnThisLevel + temporarySave.classicLevelsSave[thisLevelID].stars == (temporarySave.classicLevelsSave.Count*3))
			{
				//oh shit you fuckin complete this shit
				completedClassicLevels = true;
			}
		}
		else if (temporarySave.classicLevelsSave[thisLevelID+1].locked == 1) //unlock next level
		{
			temporarySave.classicLevelsSave[thisLevelID+1].locked = 0;
			// The next level's ID is one higher, and nextClassicLevel stores it as a 1-based
			// number, so it is ID + 2.
			temporarySave.nextClassicLevel = thisLevelID+2; //this is so that we dont need to go to the end of the list each time to check
		}

		yield return null; //wait for a frame, just in case...

		//Update stars
		temporarySave.totalClassicStars -= previousStarsOnThisLevel;
		temporarySave.totalClassicStars += temporarySave.classicLevelsSave[GM.thisLevelID].stars;

		LLM.bestMoves = temporarySave.classicLevelsSave[thisLevelID].moves;

		temporarySave.numberOfHints = HM.currentHintCount;
		temporarySave.hintsTimer = HM.timeFromStart;

		SaveManager.SaveSaveFile (temporarySave);
	}

	public IEnumerator SaveStar()
	{
		//Get the saved information of the level
		Save temporarySave = SaveManager.ReturnSaveFile();
		
		int thisLevelID = GM.thisLevelID;
		int tempMoves = GM.movesHistory.Count;
		int previousStarsOnThisLevel = temporarySave.starLevelsSave[GM.thisLevelID].stars;
		
		
		//Check if the moves are better and save appropriately
		if (temporarySave.starLevelsSave[thisLevelID].moves == 0 ||  temporarySave.starLevelsSave[thisLevelID].moves >= tempMoves)
		{
			temporarySave.starLevelsSave[thisLevelID].moves = tempMoves;
		}
		
		// In star mode stars are kept separately from moves and only replaced by an equal or
		// higher count.
		if (temporarySave.starLevelsSave[thisLevelID].stars <= GM.collectedStars)
		{
			temporarySave.starLevelsSave[thisLevelID].stars = GM.collectedStars;
		}
		
		yield return null; //wait for a frame, just in case...
		
		if (temporarySave.starLevelsSave.Count == (thisLevelID+1))
		{
			
			if (temporarySave.totalStarStars - previousStarsOnThisLevel + temporarySave.starLevelsSave[thisLevelID].stars == (temporarySave.starLevelsSave.Count*3))
			{
				//oh shit you fuckin complete this shit
				completedStarLevels = true;
			}
		}
		else if (temporarySave.starLevelsSave[thisLevelID+1].locked == 1) //unlock next level
		{
			temporarySave.starLevelsSave[thisLevelID+1].locked = 0;
			temporarySave.nextStarLevel = thisLevelID+2; //this is so that we dont need to go to the end of the list each time to check
		}
		
		yield return null; //wait for a frame, just in case...
		
		//Update stars
		temporarySave.totalStarStars -= previousStarsOnThisLevel;
		temporarySave.totalStarStars += temporarySave.starLevelsSave[thisLevelID].stars; //reupdate the stars for this level
		
		LLM.bestMoves = temporarySave.starLevelsSave[thisLevelID].moves; //set best moves for the currentl oaded level
		
		temporarySave.numberOfHints = HM.currentHintCount; //save the hints count
		temporarySave.hintsTimer = HM.timeFromStart; //save the count down
		
		SaveManager.SaveSaveFile (temporarySave); //UPDATE THE SAVE THE SHIT
	}
	
	public IEnumerator SaveMoving()
	{
		//Get the saved information of the level
		Save temporarySave = SaveManager.ReturnSaveFile();

		int thisLevelID = GM.thisLevelID;
		int tempMoves = GM.movesHistory.Count;
		int previousStarsOnThisLevel = temporarySave.movingLevelsSave[thisLevelID].stars;
		

		//Check if the moves are better and save appropriately
		if (temporarySave.movingLevelsSave[thisLevelID].moves == 0 ||  temporarySave.movingLevelsSave[thisLevelID].moves >= tempMoves)
		{
			temporarySave.movingLevelsSave[thisLevelID].moves = tempMoves;
			temporarySave.movingLevelsSave[thisLevelID].stars = GM.collectedStars;
		}

		yield return null; //wait for a frame, just in case...

		if (temporarySave.movingLevelsSave.Count == (thisLevelID+1))
		{
			
			if (temporarySave.totalMovingStars - previousStarsOnThisLevel + temporarySave.movingLevelsSave[thisLevelID].stars == (temporarySave.movingLevelsSave.Count*3))
			{
				//oh shit you fuckin complete this shit
				completedMovingLevels = true;
			}
		}
		else if (temporarySave.movingLevelsSave[thisLevelID+1].locked == 1) //unlock next level
		{
			temporarySave.movingLevelsSave[thisLevelID+1].locked = 0;
			temporarySave.nextMovingLevel = thisLevelID+2; //this is so that we dont need to go to the end of the list each time to check
		}

		yield return null; //wait for a frame, just in case...

		temporarySave.totalMovingStars -= previousStarsOnThisLevel;
		temporarySave.totalMovingStars += temporarySave.movingLevelsSave[thisLevelID].stars;

		LLM.bestMoves = temporarySave.movingLevelsSave[thisLevelID].moves;

		temporarySave.numberOfHints = HM.currentHintCount;
		temporarySave.hintsTimer = HM.timeFromStart;

		SaveManager.SaveSaveFile (temporarySave);
	}

	public void SaveHintsCount()
	{
		Save temp = SaveManager.ReturnSaveFile ();
		temp.numberOfHints = HM.currentHintCount;
		temp.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temp);
	}


	
	public void LoadNextLevel() //Fast forward button
	{
		UIM.fullscreenBlocker.gameObject.SetActive (true);
		levelFullyLoaded = false; //cannot restart while this is happening

		StartCoroutine (LoadNext());
	}
	
	/// <summary>
	/// Runs the same teardown as a restart, then loads the next level. The fullscreen blocker stays
	/// on until the new level has faded in.
	/// </summary>
	IEnumerator LoadNext() //double restart
	{
		//unload the current level
		SM.ResetEverything(); //reset the swipe manager and stuff
		yield return new WaitForSeconds(0.1f);
		// Stopped before the level is destroyed so a ball touching the finish line during teardown
		// is not counted.
		GM.StopPlaying (); //stop playing before it goes on, so that the possible finish line colliding wont count
		yield return new WaitForEndOfFrame();
		LLM.DestroyLevel(); //destory the current level
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(UIM.HideGameWon()); //hide the UI
		
		//load a neww level
		GM.InitiateLevel (GM.typeOfThisLevel, GM.thisLevelID+2); //load the next level
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();

		yield return StartCoroutine(UIM.AnimGoOrComplCoroutine(true));

		//now its playable
		levelFullyLoaded = true;

		yield return null;
		UIM.fullscreenBlocker.gameObject.SetActive (false);
	}
	
	public void PauseGame(bool pauseUnpause) //Pause button
	{
		if (GM.ball.GetComponent<BallScript>().moving) //can't pause while the ball is moving
			return;

		// A resume triggered on coming back from the store is ignored once and the flag is
		// cleared.
		if (wasInStore) //this was triggered from the store, so dont do anything
		{
			wasInStore = false;
			return;
		}

		if (GM.playing && hintReward && pauseUnpause) //in this game a hint had been exchanged for an ad, so wait and dont allow to pause
		{
			return;
		}
		
		StartCoroutine (Pause(pauseUnpause)); //show the pause game menu and disable the game input and stuff
		if (pauseUnpause) //pause 
		{
			// A time scale of 0 freezes the game for pausing; the pause menu coroutine started
			// just above still needs to run while the game is frozen.
			Time.timeScale = 0;
			SM.enabled = false;
			gamePaused = true;
			AM.ballSoundSource.mute = true;
		}
		else //Unpause
		{
			Time.timeScale = 1;
			SM.enabled = true;
			gamePaused = false;
			AM.ballSoundSource.mute = !(allSounds && sounds);
		}
	}

	IEnumerator Pause(bool pauseUnpause) //shows or hides the pause game menu
	{
		yield return StartCoroutine (UIM.ShowHidePauseGame(pauseUnpause));
	}


	public void QuitButton (bool sH)
	{
		StartCoroutine (UIM.ShowHideQuitGame (sH));
	}

	public void ClickedClassic ()
	{
		if (CLM.nextClassicLevel == 0) //not unlocked
		{
			UIM.ShowLockPanel (true);
		}
		else
			UIM.ShowMenu(1); //the classic mode menu
	}

	public void ClickedMoving ()
	{
		if (MLM.nextMovingLevel == 0) //not unlocked
		{
			UIM.ShowLockPanel (false);
		}
		else
			UIM.ShowMenu(3); //the moving mode menu
	}

	public void ClickedLockPanel ()
	{
		if (Mathf.Abs(UIM.classicLockPanel.anchoredPosition.x) < 1)
		{
			UIM.HideLockPanel (true);
		}
		else if (Mathf.Abs(UIM.movingLockPanel.anchoredPosition.x) < 1)
		{
			UIM.HideLockPanel (false);
		}
	}

	public void ExitApplication()
	{
		Save temp = SaveManager.ReturnSaveFile ();
		temp.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temp);
		Application.Quit();
	}

	// Update is called once per frame
	void Update () {

		// Escape handles one screen per press, checked in priority order: close pause, open pause,
		// go back from a mode menu, close a lock panel, close the quit screen, and finally ask to
		// quit from the main menu.
		if (Input.GetKeyDown (KeyCode.Escape)) //android escape button - licks butt
		{
			if(UIM.pauseGame.anchoredPosition.x == 0)
			{
				PauseGame(false);
			}
			else if (UIM.gameUI.activeInHierarchy && !UIM.fullscreenBlocker.gameObject.activeInHierarchy && levelFullyLoaded && UIM.gameWon.anchoredPosition.x != 0)
			{
				PauseGame(true);
			}
			else if (UIM.menuObjects[1].activeInHierarchy || UIM.menuObjects[2].activeInHierarchy || UIM.menuObjects[3].activeInHierarchy || UIM.menuObjects[4].activeInHierarchy || UIM.menuObjects[5].activeInHierarchy)
			{
				 UIM.ShowMenu(0);
			}
			else if (Mathf.Abs(UIM.classicLockPanel.anchoredPosition.x) < 1)
			{
				UIM.HideLockPanel (true);
			}
			else if (Mathf.Abs(UIM.movingLockPanel.anchoredPosition.x) < 1)
			{
				UIM.HideLockPanel (false);
			}
			else if (UIM.quitScreen.anchoredPosition.x == 0)
			{
				QuitButton(false);
			}
			else if (UIM.menuObjects[0].activeInHierarchy)
			{
				QuitButton(true);
			}
		}
	}

	public void Send24HourNotification()
	{
		if (!notifications)
			return;
		// Does nothing while a reminder recorded earlier is still in the future.
		if (PlayerPrefs.HasKey("notif") && DateTime.Now < DateTime.Parse(PlayerPrefs.GetString("notif"), CultureInfo.InvariantCulture))
			return;
		var notificationParams = new NotificationParams
		{
			Id = UnityEngine.Random.Range(0, int.MaxValue),
			Delay = TimeSpan.FromHours(24),
			Title = LcM.NotifTitle,
			Message = LcM.NotifBody,
			Ticker = "Roll That Ball",
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Bell,
			SmallIconColor = new Color(0, 0.5f, 0),
			LargeIcon = "app_icon"
		};
		
		NotificationManager.SendCustom(notificationParams);
		// The stored time uses DateTime.ToString and is read back with DateTime.Parse, both using
		// the invariant culture, so a change of the device's language between launches reads it back.
		PlayerPrefs.SetString("notif", DateTime.Now.AddHours(24).ToString(CultureInfo.InvariantCulture));
	}

	void OnApplicationQuit ()
	{
		// The hint timer is saved on quit so the countdown continues from where it stopped.
		Save temp = SaveManager.ReturnSaveFile ();
		temp.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temp);
	}
}
