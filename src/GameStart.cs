/*
 * Starts the game from the command line and builds the whole scene in code. Main reads the screen
 * size and data folder, passes them and BuildScene to Player.Load, then hands the console's input
 * and output to Player.Run. BuildScene creates the camera and one Managers object that carries
 * every manager component, and links their references to each other. It then builds the board, the
 * tile pools, the ball and every menu, panel and button on one canvas, hooking the buttons to
 * manager methods. Small helpers each create one named object with its components. The order in
 * which menus are added to UIM.menuObjects sets the indices used by the ShowMenu calls made here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// The game's start. In Unity a scene creates the game's objects and the inspector fills their fields;
// scenes are not written here, so this builds the same objects in code and hands over to the player.
// Usage: Game [--screen WIDTHxHEIGHT] [--data FOLDER]; the device's commands come on standard input.
public static class GameStart
{
	public static void Main(string[] args)
	{
		// The defaults match the canvas's 1080 reference width, so with them the canvas scale
		// below is 1 and top is 540 * 1920 / 1080 = 960.
		int width = 1080, height = 1920;
		string data = "data";
		// Arguments are read as flag and value pairs. An unknown flag is skipped together with its
		// value, and a last flag with no value is ignored because i + 1 must still lie inside
		// args. For example, "--data levels --screen 720x1280" sets data, then a width of 720 and
		// a height of 1280.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--screen")
			{
				// A value without an 'x' splits into one element, so size[1] throws
				// IndexOutOfRangeException; a non-numeric part makes int.Parse throw
				// FormatException, and nothing is loaded.
				string[] size = args[i + 1].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
			else if (args[i] == "--data")
				data = args[i + 1];
		}
		// BuildScene is passed as a delegate and is not called here; Player.Load receives it along
		// with the screen size and the data folder.
		Player.Load(width, height, data, BuildScene);
		// Run gets the console's reader and writer, so commands arrive on standard input and its
		// output goes to standard output.
		Player.Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Indexed by mode (0 classic, 1 star, 2 moving), as in GameManager.typeOfThisLevel; these
	/// names prefix the objects of each mode menu and each top panel.
	/// </summary>
	static readonly string[] modeNames = { "Classic", "Star", "Moving" };

	public static void BuildScene()
	{
		//World: camera, board and the managers
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.orthographic = true;
		// An orthographic size of 4.5 shows 9 world units from the bottom of the screen to the
		// top, whatever the width.
		cam.orthographicSize = 4.5f;
		// The camera is pulled back on z so that the board and sprites at z = 0 lie in front of
		// it.
		cam.transform.position = new Vector3(0, 0, -10);

		// Every manager is a component on this one object, and each reference between them is set
		// by hand below, as the inspector would set it.
		GameObject managers = new GameObject("Managers");
		GameFlowManager GFM = managers.AddComponent<GameFlowManager>();
		UIManager UIM = managers.AddComponent<UIManager>();
		GameManager GM = managers.AddComponent<GameManager>();
		LocalizationManager LcM = managers.AddComponent<LocalizationManager>();
		ResolutionManager RM = managers.AddComponent<ResolutionManager>();
		AudioManager AM = managers.AddComponent<AudioManager>();
		LoadedLevelManager LLM = managers.AddComponent<LoadedLevelManager>();
		SizeManager size = managers.AddComponent<SizeManager>();
		GFM.LM = managers.AddComponent<LevelManager>();
		GFM.HM = managers.AddComponent<HintsManager>();
		GFM.SM = managers.AddComponent<SwipeManager>();
		GFM.CLM = managers.AddComponent<ClassicLevelManager>();
		GFM.SLM = managers.AddComponent<StarLevelManager>();
		GFM.MLM = managers.AddComponent<MovingLevelManager>();
		GFM.UIM = UIM; GFM.GM = GM; GFM.LcM = LcM; GFM.RM = RM; GFM.AM = AM; GFM.LLM = LLM;
		GFM.starsForClassicMode = 6;
		GFM.starsForMovingMode = 9;
		GFM.HM.GFM = GFM;
		GFM.HM.hintInterval = 300;
		GFM.SM.GM = GM;
		GFM.CLM.GFM = GFM; GFM.SLM.GFM = GFM; GFM.MLM.GFM = GFM;
		UIM.GFM = GFM; LcM.GFM = GFM; AM.GFM = GFM;
		GM.GFM = GFM; GM.UIM = UIM; GM.LLM = LLM;
		LLM.GM = GM;
		LLM.sizeManager = size;
		size.mainCamera = cam;

		// Three sources on the same object, so the music, one-shot sounds and the looping ball
		// sound can be muted and stopped separately (AudioManager).
		AM.musicSource = managers.AddComponent<AudioSource>();
		AM.soundsSource = managers.AddComponent<AudioSource>();
		AM.ballSoundSource = managers.AddComponent<AudioSource>();
		// AudioManager plays clips by index up to 19 (level start), so the array holds 20.
		AM.clips = new AudioClip[20];
		for (int i = 0; i < AM.clips.Length; i++)
			AM.clips[i] = Clip("clip " + i);
		AM.menuMusic = Clip("menu music");
		AM.tileSwipe = Clip("tile swipe");
		AM.ballRoll = Clip("ball roll");

		GameObject game = new GameObject("Game");
		GFM.gameParent = game;
		RM.gameParent = game.transform;
		GameObject background = Thing("Game Background", game.transform, 0, 0, "background");
		UIM.gameBackground = background;
		size.fourTiles = Thing("Board 4x4", background.transform, 0, 0, "board 4x4");
		// The 5x5 board sprite sits half a tile up and to the right. With the board's origin at
		// (-1.5, -1.5), cell centres 0 to 4 average 2 - 1.5 = 0.5, while cells 0 to 3 of a 4x4
		// board average 0.
		size.fiveTiles = Thing("Board 5x5", background.transform, .5f, .5f, "board 5x5");
		Transform board = new GameObject("Board").transform;
		board.SetParent(background.transform, false);
		// GameManager reads each tile's local position as its cell, so the board's origin is cell
		// (0, 0). A tile at cell (3, 3) sits at world (1.5, 1.5), the top right of a 4x4 board
		// centred on the camera.
		board.localPosition = new Vector3(-1.5f, -1.5f);

		//the tile pools, big enough for a 5x5 board
		Corners corners = managers.AddComponent<Corners>();
		Straights straights = managers.AddComponent<Straights>();
		Emptys emptys = managers.AddComponent<Emptys>();
		corners.dispenserParent = straights.dispenserParent = emptys.dispenserParent = board.gameObject;
		corners.cornerTiles = new List<GameObject>();
		straights.straightTiles = new List<GameObject>();
		emptys.emptyTiles = new List<GameObject>();
		// Twenty tiles of each kind; a 5x5 board has 25 cells, two of them taken by the separate
		// start and end tiles.
		for (int i = 1; i <= 20; i++)
		{
			corners.cornerTiles.Add(Tile("Corner " + i, "corner", board));
			straights.straightTiles.Add(Tile("Straight " + i, "straight", board));
			emptys.emptyTiles.Add(Tile("Empty " + i, "empty", board));
		}
		LLM.corners = corners; LLM.straights = straights; LLM.emptys = emptys;
		LLM.startTile = Tile("Start", "start", board);
		LLM.endTile = Tile("End", "end", board);
		Tiles end = LLM.endTile.GetComponent<Tiles>();
		// Only the end tile gets a hint object, made as a child so that it moves with the tile.
		end.hintObj = Thing("End Hint", end.transform, 0, 0, "hint");

		// The ball is a child of the background, not of the board, so sliding tiles never carry
		// it; BallScript moves it by world position toward points on its tile.
		GM.ball = Thing("Ball", background.transform, 0, 0, "ball");
		GM.ball.AddComponent<BallScript>().GM = GM;
		GM.hand = Thing("Hand", background.transform, 0, 0, "hand");
		// The hand stays hidden until GameManager.PositionHintObjects shows it.
		GM.hand.SetActive(false);
		UIM.cursor = Thing("Cursor", background.transform, 0, 0, "cursor");
		UIM.cursor.SetActive(false);

		//UI: the canvas maps 1080 canvas units across the screen, so a UI object's position is its pixel
		Transform canvas = Rect("Canvas", null, cam.pixelWidth / 2f, cam.pixelHeight / 2f, 1080, 1920);
		// With this scale s = pixelWidth / 1080, a child at canvas position (x, y) lands at pixel
		// (pixelWidth / 2 + x * s, pixelHeight / 2 + y * s).
		canvas.localScale = Vector3.one * (cam.pixelWidth / 1080f);
		// This is half the screen height in canvas units, (pixelHeight / 2) / s. On a 720x1280
		// screen, s = 0.667 and top = 960, so a button at 210 - top = -750 sits 500 pixels below
		// the centre, which is 140 pixels above the bottom edge.
		float top = 540f * cam.pixelHeight / cam.pixelWidth; //the canvas's top edge; what sits at an edge is placed from it
		canvas.gameObject.AddComponent<GraphicRaycaster>();
		canvas.gameObject.AddComponent<EventSystem>();
		canvas.gameObject.AddComponent<GraphicRaycasterRaycasterExample>();

		//Main menu
		Transform mainMenu = Rect("Main Menu", canvas, 0, 0, 1080, 1920);
		// Added first, so the main menu is menuObjects[0]. The mode menus follow as 1 to 3, then
		// settings as 4 and info as 5; these are the indices the ShowMenu calls in this method
		// use.
		UIM.menuObjects.Add(mainMenu.gameObject);
		Transform buttonsParent = Rect("Main Buttons", mainMenu, 0, 0, 1080, 1200);
		RM.mainMenuButtonsParent = (RectTransform)buttonsParent;
		UIM.mainMenuMovingStuff = new RectTransform[4];
		RM.mainMenuButtons = new RectTransform[3];
		Button[] play = new Button[3];
		Text[] playLabels = new Text[3];
		// Heights inside each slot, in playOrder: Star at 330, Classic at 30 and Moving at -270,
		// each 300 apart.
		float[] playHeights = { 330, 30, -270 };
		// In playOrder, Star opens the star menu directly with ShowMenu(2), while Classic and
		// Moving go through GameFlowManager's click handlers.
		UnityAction[] playActions = { () => UIM.ShowMenu(2), GFM.ClickedClassic, GFM.ClickedMoving };
		string[] playOrder = { "Star", "Classic", "Moving" };
		for (int i = 0; i < 3; i++)
		{
			UIM.mainMenuMovingStuff[i] = Rect(playOrder[i] + " Slot", buttonsParent, 0, 0, 1080, 300);
			play[i] = Tap("Play " + playOrder[i], UIM.mainMenuMovingStuff[i], 0, playHeights[i], playActions[i], 700, 250);
			RM.mainMenuButtons[i] = play[i].image.rectTransform;
			// The label sits 60 above the button's centre, and the mode's stars text is placed 50
			// below it.
			playLabels[i] = Label(playOrder[i] + " Label", play[i].transform, 0, 60);
		}
		GFM.SLM.starsInMainMenu = Label("Star Stars", play[0].transform, 0, -50);
		GFM.SLM.badge = Picture("Star Badge", play[0].transform, 300, 100).gameObject;
		GFM.CLM.starsInMainMenu = Label("Classic Stars", play[1].transform, 0, -50);
		GFM.CLM.badge = Picture("Classic Badge", play[1].transform, 300, 100).gameObject;
		GFM.MLM.starsInMainMenu = Label("Moving Stars", play[2].transform, 0, -50);
		GFM.MLM.badge = Picture("Moving Badge", play[2].transform, 300, 100).gameObject;
		// Only Classic and Moving get a lock; through the out parameter, the lock's text is also
		// the level manager's starsOnLock.
		UIM.classicLock = Lock("Classic", play[1].transform, out GFM.CLM.starsOnLock);
		GFM.CLM.lockPanel = UIM.classicLock.gameObject;
		GFM.CLM.playBtn = UIM.classicLock.playImage.gameObject;
		UIM.movingLock = Lock("Moving", play[2].transform, out GFM.MLM.starsOnLock);
		GFM.MLM.lockPanel = UIM.movingLock.gameObject;
		GFM.MLM.playBtn = UIM.movingLock.playImage.gameObject;

		// A full-canvas slot of its own, index 3 of mainMenuMovingStuff, holding the title and the
		// bottom row of buttons.
		UIM.mainMenuMovingStuff[3] = Rect("Top Slot", mainMenu, 0, 0, 1080, 1920);
		Picture("Title", UIM.mainMenuMovingStuff[3], 0, top - 260, 800, 300);
		// These three buttons sit 210 canvas units above the bottom edge, at -300, 0 and 300
		// across.
		LcM.UI_Settings = Label("Settings Label", Tap("Settings", UIM.mainMenuMovingStuff[3], -300, 210 - top, () => UIM.ShowMenu(4)).transform, 0, 0);
		LcM.UI_Info = Label("Info Label", Tap("Info", UIM.mainMenuMovingStuff[3], 0, 210 - top, () => UIM.ShowMenu(5)).transform, 0, 0);
		LcM.UI_Quit = Label("Quit Label", Tap("Quit", UIM.mainMenuMovingStuff[3], 300, 210 - top, () => GFM.QuitButton(true)).transform, 0, 0);

		//The three mode menus: menuObjects 1 classic, 2 star, 3 moving
		RM.titleLogo = new RectTransform[3];
		RM.balls = new RectTransform[3];
		Text[] menuTitles = new Text[3];
		// Each pass builds one mode's menu; the mode index picks the names, the scroll script type
		// and the level manager it is linked to.
		for (int mode = 0; mode < 3; mode++)
		{
			string m = modeNames[mode];
			Transform menu = Rect(m + " Menu", canvas, 0, 0, 1080, 1920);
			UIM.menuObjects.Add(menu.gameObject);
			Tap(m + " Back", menu, -420, top - 140, () => UIM.ShowMenu(0));
			menuTitles[mode] = Label(m + " Title", menu, 0, top - 140);
			Text starsInMenu = Label(m + " Menu Stars", menu, 400, top - 140);
			RM.titleLogo[mode] = Picture(m + " Logo", Rect(m + " Header", menu, 0, top - 230), 0, -50, 600, 150).rectTransform;
			RM.balls[mode] = Picture(m + " Ball", menu, 0, top - 430).rectTransform;

			// The levels area is shifted 100 down; content holds both pages side by side and is
			// handed to the scroll script as its panel.
			Transform area = Rect(m + " Levels", menu, 0, -100, 1080, 1300);
			RectTransform center = Rect(m + " Center", area, 0, 0);
			RectTransform content = Rect(m + " Content", area, 0, 0, 1080, 1300);
			RectTransform[] pages = new RectTransform[2];
			TwentyLevelsManager[] parents = new TwentyLevelsManager[2];
			GridLayoutGroup[] grids = new GridLayoutGroup[2];
			GameObject[] dots = new GameObject[2];
			for (int p = 0; p < 2; p++)
			{
				// Page p is offset p * 1080, so page 2 starts one full canvas width to the right
				// of page 1.
				pages[p] = Rect(m + " Page " + (p + 1), content, p * 1080, 0, 1000, 1300);
				grids[p] = pages[p].gameObject.AddComponent<GridLayoutGroup>();
				grids[p].cellSize = new Vector2(200, 200);
				grids[p].spacing = new Vector2(40, 40);
				grids[p].padding.top = 100;
				grids[p].padding.left = 20;
				// At four per row, the 20 buttons fill five rows. They take 20 + 4 * 200 + 3 * 40
				// = 940 of the page's 1000 width and 100 + 5 * 200 + 4 * 40 = 1260 of its 1300
				// height.
				grids[p].constraintCount = 4;
				parents[p] = pages[p].gameObject.AddComponent<TwentyLevelsManager>();
				parents[p].mode = mode;
				parents[p].twentyLevels = new LevelSelectionButton[20];
				for (int i = 0; i < 20; i++)
					parents[p].twentyLevels[i] = LevelButton(m + " Level " + (p * 20 + i + 1), pages[p], GFM);
				// Two page dots at -30 and 30, placed 140 above the bottom edge; they start
				// hidden.
				dots[p] = Picture(m + " Dot " + (p + 1), menu, p * 60 - 30, 140 - top, 40, 40).gameObject;
				dots[p].SetActive(false);
			}
			// Created with no listener; the page actions are added once the mode's scroll script
			// exists.
			GameObject left = Tap(m + " Previous Page", menu, -480, -100, null, 80, 150).gameObject;
			GameObject right = Tap(m + " Next Page", menu, 480, -100, null, 80, 150).gameObject;
			EventTrigger trigger = area.gameObject.AddComponent<EventTrigger>();
			Sprite[] onOff = { Sprite.Create("dot on"), Sprite.Create("dot off") };
			// Declared inside the loop body, so each mode's lambdas below capture that mode's own
			// scroll script methods.
			UnityAction next, previous, startDrag, stopDrag;
			// The three branches do the same wiring, each on its own scroll script type and level
			// manager, and differ only in the fields the references go to.
			if (mode == 0)
			{
				ScrollRectScript s = area.gameObject.AddComponent<ScrollRectScript>();
				s.panel = content; s.levelPanels = pages; s.center = center; s.indicators = dots; s.onOffState = onOff;
				s.leftButton = left; s.rightButton = right; s.CLM = GFM.CLM;
				GFM.CSRS = s; next = s.NextPage; previous = s.PrevPage; startDrag = s.StartDrag; stopDrag = s.StopDrag;
				GFM.CLM.twentyLevelParents = parents; GFM.CLM.starsInMenu = starsInMenu;
				RM.classicLevelsStuff = grids;
			}
			else if (mode == 1)
			{
				StarScrollRectScript s = area.gameObject.AddComponent<StarScrollRectScript>();
				s.panel = content; s.levelPanels = pages; s.center = center; s.indicators = dots; s.onOffState = onOff;
				s.leftButton = left; s.rightButton = right; s.SLM = GFM.SLM;
				GFM.SSRS = s; next = s.NextPage; previous = s.PrevPage; startDrag = s.StartDrag; stopDrag = s.StopDrag;
				GFM.SLM.twentyLevelParents = parents; GFM.SLM.starsInMenu = starsInMenu;
				RM.starLevelsStuff = grids;
			}
			else
			{
				MovingScrollRectScript s = area.gameObject.AddComponent<MovingScrollRectScript>();
				s.panel = content; s.levelPanels = pages; s.center = center; s.indicators = dots; s.onOffState = onOff;
				s.leftButton = left; s.rightButton = right; s.MLM = GFM.MLM;
				GFM.MSRS = s; next = s.NextPage; previous = s.PrevPage; startDrag = s.StartDrag; stopDrag = s.StopDrag;
				GFM.MLM.twentyLevelParents = parents; GFM.MLM.starsInMenu = starsInMenu;
				RM.movingLevelsStuff = grids;
			}
			left.GetComponent<Button>().onClick.AddListener(previous);
			right.GetComponent<Button>().onClick.AddListener(next);
			// The area's drag start and end reach the scroll script; the event data passed in is
			// ignored.
			EventTrigger.Entry begin = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
			begin.callback.AddListener(d => startDrag());
			EventTrigger.Entry finish = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
			finish.callback.AddListener(d => stopDrag());
			trigger.triggers.Add(begin);
			trigger.triggers.Add(finish);
		}

		//Settings menu
		Transform settings = Rect("Settings Menu", canvas, 0, 0, 1080, 1920);
		UIM.menuObjects.Add(settings.gameObject);
		UIM.musicOn = Sprite.Create("sound on"); UIM.musicOnHover = Sprite.Create("sound on pressed");
		UIM.musicOff = Sprite.Create("sound off"); UIM.musicOffHover = Sprite.Create("sound off pressed");
		UIM.musicOn_nobg = Sprite.Create("on"); UIM.musicOnHover_nobg = Sprite.Create("on pressed");
		UIM.musicOff_nobg = Sprite.Create("off"); UIM.musicOffHover_nobg = Sprite.Create("off pressed");
		UIM.notifOn = Sprite.Create("notifications on"); UIM.notifOnPressed = Sprite.Create("notifications on pressed");
		UIM.notifOff = Sprite.Create("notifications off"); UIM.notifOffPressed = Sprite.Create("notifications off pressed");
		// In musicButtons, 0 is all sounds, 1 is music and 2 is sounds; musicTextOnOff below takes
		// the labels of 1 and 2.
		UIM.musicButtons = new[] {
			Tap("All Sounds", settings, 0, 600, UIM.AllSoundsTrigger, 250, 250),
			Tap("Music", settings, 250, 350, UIM.MusicTrigger),
			Tap("Sounds", settings, 250, 200, UIM.SoundsTrigger) };
		UIM.musicTextOnOff = new[] { Label("Music On Off", UIM.musicButtons[1].transform, 0, 0), Label("Sounds On Off", UIM.musicButtons[2].transform, 0, 0) };
		LcM.UI_Music = Label("Music Label", settings, -200, 350);
		LcM.UI_Sounds = Label("Sounds Label", settings, -200, 200);
		LcM.UI_Notif = Label("Notifications Label", settings, -200, 50);
		UIM.notifButton = Tap("Notifications", settings, 250, 50, GFM.TriggerNotifications);
		UIM.notifText = Label("Notifications On Off", UIM.notifButton.transform, 0, 0);
		// The same two on/off labels plus the notifications label, held a second time by
		// LocalizationManager.
		LcM.UI_MusicSoundOnOff = new[] { UIM.musicTextOnOff[0], UIM.musicTextOnOff[1], UIM.notifText };
		// Six languages laid out three per row: x = (i % 3) * 300 - 300 gives -300, 0 and 300,
		// with rows at -200 and -350.
		string[] languages = { "English", "German", "Spanish", "French", "Italian", "Portuguese" };
		for (int i = 0; i < languages.Length; i++)
		{
			// A copy made inside the loop body. A lambda that captured i would see the loop's
			// final value, 6, in every button; with id, French (i = 3) calls ChangeLanguagetTo(4).
			int id = i + 1;
			Label(languages[i] + " Label", Tap(languages[i], settings, (i % 3) * 300 - 300, -200 - (i / 3) * 150, () => LcM.ChangeLanguagetTo(id), 250, 120).transform, 0, 0, languages[i]);
		}
		LcM.UI_Back = Label("Settings Back Label", Tap("Settings Back", settings, 0, 210 - top, () => UIM.ShowMenu(0)).transform, 0, 0);

		//Info menu
		Transform info = Rect("Info Menu", canvas, 0, 0, 1080, 1920);
		UIM.menuObjects.Add(info.gameObject);
		LcM.UI_InfoText = Label("Info Text", info, 0, 200, "", 900, 800);
		Tap("Info Back", info, 0, 210 - top, () => UIM.ShowMenu(0));

		//Game UI
		GameObject gameUI = Rect("Game UI", canvas, 0, 0, 1080, 1920).gameObject;
		UIM.gameUI = gameUI;
		Transform g = gameUI.transform;
		UIM.topPanels = new RectTransform[3];
		Text[] topTexts = new Text[3];
		for (int mode = 0; mode < 3; mode++)
		{
			// One top panel per mode, all at the same spot 90 below the top edge.
			UIM.topPanels[mode] = Rect(modeNames[mode] + " Top", g, 0, top - 90, 600, 120);
			topTexts[mode] = Label(modeNames[mode] + " Top Label", UIM.topPanels[mode], 0, 0);
		}
		LcM.UI_TopClassic = topTexts[0]; LcM.UI_TopStar = topTexts[1]; LcM.UI_TopMoving = topTexts[2];
		// Each mode's name appears in three places: the main menu button label, the mode menu
		// title and the game's top panel. They are grouped here per mode.
		LcM.UI_ClassicMode = new[] { playLabels[1], menuTitles[0], topTexts[0] };
		LcM.UI_StarMode = new[] { playLabels[0], menuTitles[1], topTexts[1] };
		LcM.UI_MovingMode = new[] { playLabels[2], menuTitles[2], topTexts[2] };
		// Pause and Levels sit in the top corners, 450 to each side of the centre.
		Tap("Pause", g, -450, top - 90, () => GFM.PauseGame(true));
		Tap("Levels", g, 450, top - 90, GFM.ShowLevelsMenu);
		LcM.UI_Level = Label("Level Label", g, 300, top - 190);
		UIM.levelNumText = Label("Level Number", g, 420, top - 190);
		UIM.bigPanelContent = Rect("Moves Panel", g, 0, top - 300, 1000, 150).gameObject;
		Transform movesPanel = UIM.bigPanelContent.transform;
		LcM.UI_Move = Label("Moves Label", movesPanel, -300, 40);
		UIM.movesCountText = Label("Moves", movesPanel, -300, -40);
		LcM.UI_Target = Label("Target Label", movesPanel, 0, 40);
		UIM.targetMovesText = Label("Target", movesPanel, 0, -40);
		LcM.UI_Best = Label("Best Label", movesPanel, 300, 40);
		UIM.bestMovesText = Label("Best", movesPanel, 300, -40);
		UIM.bigPanelLogo = Picture("Star Mode Logo", g, 0, top - 300, 600, 150).gameObject;
		Transform topStars = Rect("Top Stars", g, 0, top - 440, 600, 200);
		UIM.topStars = new RectTransform[3];
		UIM.topStarsForCollection = new RectTransform[3];
		UIM.topStarsPs = new ParticleSystem[3];
		Vector2[] starRests = { new Vector2(-170, -40), new Vector2(0, 10), new Vector2(170, -40) };
		for (int i = 0; i < 3; i++)
		{
			UIM.topStars[i] = Picture("Top Star " + (i + 1), topStars, starRests[i].x, starRests[i].y).rectTransform;
			UIM.topStarsForCollection[i] = Picture("Flying Star " + (i + 1), topStars, 0, 0).rectTransform;
			UIM.topStarsPs[i] = Particles("Top Star Sparkles " + (i + 1), topStars);
		}
		// Restart, Hint and Step Back form the bottom row at -350, 0 and 350, 160 above the bottom
		// edge.
		UIM.restartGame = Tap("Restart", g, -350, 160 - top, GFM.Restart, 250, 150);
		LcM.UI_Restart = Label("Restart Label", UIM.restartGame.transform, 0, 0);
		UIM.hintsGame = Tap("Hint", g, 0, 160 - top, GFM.ShowHint, 250, 150);
		Text hintLabel = Label("Hint Label", UIM.hintsGame.transform, 0, 0);
		Particles("Hint Sparkles", UIM.hintsGame.transform);
		UIM.hintsGamePlus1 = Label("Hint Plus", UIM.hintsGame.transform, 0, 0);
		UIM.stepBack = Tap("Step Back", g, 350, 160 - top, GM.BackupFromMove, 250, 150);
		LcM.UI_Undo = Label("Step Back Label", UIM.stepBack.transform, 0, 0);
		// Faster takes the same spot as Step Back. It calls BallScript.Faster, which sets the
		// ball's speed to 2 tiles per second, and GameManager.RestartLevel puts it back to 1.
		UIM.faster = Tap("Faster", g, 350, 160 - top, GM.ball.GetComponent<BallScript>().Faster, 250, 150);
		LcM.UI_Faster = Label("Faster Label", UIM.faster.transform, 0, 0);
		UIM.startPlayingText = Label("Start Banner", g, 0, 0, "", 1000, 200).rectTransform;
		LcM.UI_StartPlaying = UIM.startPlayingText.GetComponent<Text>();
		UIM.pathCompleteText = Label("Path Complete Banner", g, 0, 0, "", 1000, 200).rectTransform;
		LcM.UI_PathComplete = UIM.pathCompleteText.GetComponent<Text>();
		// A full-canvas image created after the game UI's buttons, so it draws over them; it
		// starts off, and GameManager.Won turns it on.
		GM.panelBlockingButtons = Picture("Buttons Blocker", g, 0, 0, 1080, 1920).gameObject;
		GM.panelBlockingButtons.SetActive(false);

		//Won / lost panel
		UIM.gameWon = Picture("Won Panel", canvas, 0, 0, 1080, 1920).rectTransform;
		Transform won = UIM.gameWon;
		//the unlock banners wait behind the inner panel until ShowPlayerNewMode slides them out
		UIM.gameWonUnlocks = new RectTransform[2];
		UIM.gameWonUnlocksTxt = new Text[2];
		for (int i = 0; i < 2; i++)
		{
			// i = 0 is the Classic banner and i = 1 the Moving one.
			UIM.gameWonUnlocksTxt[i] = Label((i == 0 ? "Classic" : "Moving") + " Unlocked Banner", won, 0, 0, "", 800, 150);
			UIM.gameWonUnlocks[i] = UIM.gameWonUnlocksTxt[i].rectTransform;
		}
		// Created after the banners, so as a later sibling it draws over them.
		UIM.gameWonInner = Picture("Won Inner", won, 0, 0, 900, 1300).rectTransform;
		UIM.wonPanelHeader = Label("Won Header", UIM.gameWonInner, 0, 500);
		LcM.UI_HeaderWonLost = UIM.wonPanelHeader;
		UIM.solvedInText = Label("Solved In", UIM.gameWonInner, 0, 330);
		LcM.UI_SolvedInMoves = UIM.solvedInText;
		UIM.targetBestText = Label("Target Best", UIM.gameWonInner, 0, 230);
		LcM.UI_TargetBestHint = UIM.targetBestText;
		UIM.wonStars = new CompleteStar[3];
		for (int i = 0; i < 3; i++)
		{
			// Stars at x = -220, 0 and 220, with the middle one 60 higher.
			Image star = Picture("Won Star " + (i + 1), UIM.gameWonInner, i * 220 - 220, i == 1 ? 60 : 0);
			UIM.wonStars[i] = star.gameObject.AddComponent<CompleteStar>();
			Particles("Won Star Sparkles " + (i + 1), star.transform);
		}
		Transform wonButtons = Rect("Won Buttons", won, 0, -500, 900, 300);
		UIM.levels = Tap("Won Levels", wonButtons, -300, 170, GFM.ShowLevelsMenu);
		UIM.restart = Tap("Won Restart", wonButtons, 0, 170, GFM.Restart);
		// Next, Home and the won panel's Hint share one spot, 300 across in the button row.
		UIM.next = Tap("Won Next", wonButtons, 300, 170, GFM.LoadNextLevel);
		UIM.home = Tap("Won Home", wonButtons, 300, 170, UIM.HideGameShowMenu);
		UIM.hintsWonPanel = Tap("Won Hint", wonButtons, 300, 170, GFM.ShowHint);
		Text wonLevels = Label("Won Levels Label", UIM.levels.transform, 0, 0);
		LcM.UI_Replay = Label("Won Restart Label", UIM.restart.transform, 0, 0);
		LcM.UI_Next = new[] { Label("Won Next Label", UIM.next.transform, 0, 0) };
		// An empty array, not null: no previous button is built in this scene.
		LcM.UI_Previous = new Text[0];
		LcM.UI_HomeBtn = new[] { Label("Won Home Label", UIM.home.transform, 0, 0) };
		// The game UI's hint label and the won panel's hint label are localized together.
		LcM.UI_Hint = new[] { hintLabel, Label("Won Hint Label", UIM.hintsWonPanel.transform, 0, 0) };
		UIM.bottomHint = Label("Won Hint Count", won, 0, -250);
		Particles("Won Hint Sparkles", UIM.bottomHint.transform);
		UIM.bottomPlusOne = Label("Won Hint Plus", UIM.bottomHint.transform, 0, 0, "+1");

		//Lock panels
		UIM.classicLockPanel = Picture("Classic Lock Panel", canvas, 0, 0, 900, 600).rectTransform;
		LcM.UI_LockedClassic = Label("Classic Lock Text", UIM.classicLockPanel, 0, 50, "", 800, 300);
		// The close button sits near the panel's top right corner: 380 of the 450 half-width
		// across and 230 of the 300 half-height up.
		UIM.classicLockBtn = Tap("Classic Lock Close", UIM.classicLockPanel, 380, 230, GFM.ClickedLockPanel).gameObject;
		UIM.movingLockPanel = Picture("Moving Lock Panel", canvas, 0, 0, 900, 600).rectTransform;
		LcM.UI_LockedMoving = Label("Moving Lock Text", UIM.movingLockPanel, 0, 50, "", 800, 300);
		UIM.movingLockBtn = Tap("Moving Lock Close", UIM.movingLockPanel, 380, 230, GFM.ClickedLockPanel).gameObject;

		//Pause and quit screens
		UIM.pauseGame = Picture("Pause Screen", canvas, 0, 0, 1080, 1920).rectTransform;
		UIM.pausePanel = Picture("Pause Panel", UIM.pauseGame, 0, 0, 800, 800).rectTransform;
		LcM.UI_GamePaused = Label("Paused", UIM.pausePanel, 0, 250);
		LcM.UI_Resume = Label("Resume Label", Tap("Resume", UIM.pausePanel, 0, 50, () => GFM.PauseGame(false), 400, 150).transform, 0, 0);
		// The won panel's Levels label and the pause panel's Levels label, localized together.
		LcM.UI_Levels = new[] { wonLevels, Label("Pause Levels Label", Tap("Pause Levels", UIM.pausePanel, 0, -150, GFM.ShowLevelsMenu, 400, 150).transform, 0, 0) };
		UIM.quitScreen = Picture("Quit Screen", canvas, 0, 0, 1080, 1920).rectTransform;
		LcM.UI_ReallyQuit = Label("Really Quit", UIM.quitScreen, 0, 200);
		Tap("Quit Yes", UIM.quitScreen, -200, -100, GFM.ExitApplication);
		Tap("Quit No", UIM.quitScreen, 200, -100, () => GFM.QuitButton(false));
		UIM.fullscreenBlocker = Picture("Fullscreen Blocker", canvas, 0, 0, 1080, 1920).rectTransform;

		//Splash and loading, on top of everything
		GFM.splashScreen = Picture("Splash", canvas, 0, 0, 1080, 1920).gameObject;
		GFM.loadingBar = Picture("Loading Bar", canvas, 0, -600, 600, 40).gameObject;
		GFM.loadingText = Label("Loading Text", canvas, 0, -520, "Loading...").gameObject;

		//the localization keys are named after their fields: StarModeKey holds "StarMode"
		foreach (System.Reflection.FieldInfo f in typeof(LocalizationManager).GetFields())
			if (f.Name.EndsWith("Key"))
				f.SetValue(LcM, f.Name.Substring(0, f.Name.Length - 3));
	}

	static AudioClip Clip(string name)
	{
		// With Unity's parameters (name, lengthSamples, channels, frequency, stream), this is
		// 44100 samples of one channel at 44100 Hz: one second, not streamed.
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	//a world object showing a placeholder sprite
	static GameObject Thing(string name, Transform parent, float x, float y, string sprite)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false, the local values are kept, so the object follows its
		// parent's position and scale.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y);
		go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(sprite);
		return go;
	}

	//a pooled board tile, inactive until its pool hands it out
	static GameObject Tile(string name, string tag, Transform board)
	{
		GameObject go = Thing(name, board, 0, 0, tag);
		// The tag is the tile kind (corner, straight, empty, start or end), the same word that is
		// passed as the sprite name.
		go.tag = tag;
		go.AddComponent<BoxCollider2D>();
		Tiles tile = go.AddComponent<Tiles>();
		tile.setOfSprites = new Sprite[4];
		tile.setOfLockedSprites = new Sprite[4];
		for (int r = 0; r < 4; r++)
		{
			// Empty tiles use one look for all four rotations. The other kinds get one look per
			// rotation, such as "corner 0" to "corner 3", and each locked look adds " fixed".
			string look = tag == "empty" ? tag : tag + " " + r;
			tile.setOfSprites[r] = Sprite.Create(look);
			tile.setOfLockedSprites[r] = Sprite.Create(look + " fixed");
		}
		// Every tile gets a star child; in star mode BallScript collects it when
		// tile.starObj.activeSelf is true.
		tile.starObj = Thing(name + " Star", go.transform, 0, 0, "star");
		// Pooled tiles start inactive, and so do the start and end tiles built with this method.
		go.SetActive(false);
		return go;
	}

	static RectTransform Rect(string name, Transform parent, float x, float y, float w = 100, float h = 100)
	{
		// Created with a RectTransform in place of a Transform, so the cast holds.
		RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
		// The canvas is made with no parent, as a root object.
		if (parent != null)
			rt.SetParent(parent, false);
		rt.localPosition = new Vector3(x, y);
		// With the default anchors at the parent's centre, sizeDelta is the width and height, and
		// localPosition is an offset from the parent's centre.
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	static Text Label(string name, Transform parent, float x, float y, string text = "", float w = 400, float h = 100)
	{
		Text label = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, Transform parent, float x, float y, float w = 100, float h = 100)
	{
		Image image = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
		// The sprite name is the object's name in lower case; for example, "Buttons Blocker" gives
		// "buttons blocker".
		image.sprite = Sprite.Create(name.ToLower());
		return image;
	}

	static Button Tap(string name, Transform parent, float x, float y, UnityAction onClick, float w = 200, float h = 120)
	{
		// A button is a picture plus a Button. A null action leaves it without a listener, for
		// buttons that are wired later.
		Button button = Picture(name, parent, x, y, w, h).gameObject.AddComponent<Button>();
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	static ParticleSystem Particles(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<ParticleSystem>();
	}

	//the lock over a mode's main menu button, with its stars / needed text and the play icon it reveals
	static LockUnlocking Lock(string mode, Transform button, out Text starsOnLock)
	{
		LockUnlocking lockUnlocking = Rect(mode + " Lock", button, 0, 0, 700, 250).gameObject.AddComponent<LockUnlocking>();
		lockUnlocking.lockImage = Picture(mode + " Lock Image", lockUnlocking.transform, -250, 0);
		lockUnlocking.lockImage2 = Picture(mode + " Lock Shade", lockUnlocking.transform, 0, 0, 700, 250);
		// The same Text is the lock's own text and, through starsOnLock, the caller's level
		// manager field.
		lockUnlocking.lockText = starsOnLock = Label(mode + " Lock Stars", lockUnlocking.transform, 0, -100);
		lockUnlocking.particles = Particles(mode + " Lock Sparkles", lockUnlocking.transform);
		// Parented to the button rather than the lock, so it is a sibling of the lock object, not
		// its child.
		lockUnlocking.playImage = Picture(mode + " Play Icon", button, 250, 0);
		return lockUnlocking;
	}

	static LevelSelectionButton LevelButton(string name, Transform page, GameFlowManager GFM)
	{
		Button button = Tap(name, page, 0, 0, null, 200, 200);
		LevelSelectionButton level = button.gameObject.AddComponent<LevelSelectionButton>();
		// The lambda captures level, the button's own LevelSelectionButton, so each button loads
		// its own level.
		button.onClick.AddListener(() => GFM.LoadLevel(level));
		level.numOfLevel = Label(name + " Number", button.transform, 0, 60, "", 200, 80);
		level.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			level.stars[i] = Picture(name + " Star " + (i + 1), button.transform, i * 60 - 60, -40, 50, 50).gameObject;
		level.statesOfButton = new[] { Sprite.Create("level open"), Sprite.Create("level locked") };
		level.specialLevelSprites = new[] { Sprite.Create("special classic"), Sprite.Create("special star"), Sprite.Create("special moving") };
		level.specialLevelHint = Picture(name + " Special", button.transform, 0, 0, 60, 60).gameObject;
		// The special marker starts hidden.
		level.specialLevelHint.SetActive(false);
		return level;
	}
}
