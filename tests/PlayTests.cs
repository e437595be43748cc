/*
 * Each test drives a new GameRun the way a player would, with clicks, swipes, keys and waits, and
 * then checks three things: the printed screen lines, the live components reached through
 * GameRun.GM and GameRun.GFM, and what was kept in PlayerPrefs or save.json. Calling Quit and then
 * Start again on the same GameRun restarts the game on the same data folder, which is how the
 * tests check that settings and progress last. Tests that need the classic or moving mode first
 * call WinStarLevels to earn the stars that open them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One test for each thing a player does in the game, run from the start as a player would.
public class PlayTests
{
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so each test gets its own Guid-named
	/// data folder and a first-run save.
	/// </summary>
	GameRun game = new GameRun();

	[Fact]
	public void StartShowsTheMainMenuWithTotalsAndLocks()
	{
		// Start waits three seconds, so no "Loading Text" in the screen means loading finished
		// within that time.
		string screen = game.Start().Screen();
		Assert.DoesNotContain("Loading Text", screen);
		// on the default 1080 x 1920 screen, x 540 is the horizontal middle.
		Assert.Contains("Button Play Star on (540, 1290)", screen);
		// 66 is 22 star levels times 3 stars; the classic and moving locks count up to 6 and 9
		// stars.
		Assert.Contains("Text Star Stars \"0 / 66\"", screen);
		Assert.Contains("Text Classic Lock Stars \"0 / 6\"", screen);
		Assert.Contains("Text Moving Lock Stars \"0 / 9\"", screen);
	}

	[Fact]
	public void LanguageComesFromTheSystemAndTheSettingsAndLasts()
	{
		// WithLanguage sets LC_ALL only for the start, and the language the game reads from it is
		// stored as 2 under "language".
		string screen = GameRun.WithLanguage("de_DE.UTF-8", () => game.Start().Screen());
		Assert.Contains("Text Star Label \"Sternmodus\"", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("language"));

		// the language chosen in settings replaces the system one at once, including the font size
		// of the classic top text, which is 45 in French.
		screen = game.Do("click Settings", "click French", "screen");
		Assert.Contains("Text Music Label \"Musique:\"", screen);
		Assert.Contains("Text Music On Off \"Oui\"", screen);
		Assert.Equal(45, GameRun.GFM.LcM.UI_TopClassic.fontSize);
		game.Quit();

		// the system is German again, but the French choice kept in PlayerPrefs is what the
		// restart shows.
		screen = GameRun.WithLanguage("de_DE.UTF-8", () => game.Start().Screen());
		Assert.Contains("Text Star Label \"Mode étoiles\"", screen);
	}

	[Fact]
	public void SoundSwitchesMuteTheSourcesAndLast()
	{
		game.Start();
		AudioManager AM = GameRun.GFM.AM;
		// "All Sounds" mutes all three sources, and both channel labels turn to Off.
		string screen = game.Do("click Settings", "click All Sounds", "screen");
		Assert.True(AM.musicSource.mute && AM.soundsSource.mute && AM.ballSoundSource.mute);
		Assert.Contains("Text Music On Off \"Off\"", screen);
		Assert.Contains("Text Sounds On Off \"Off\"", screen);

		// turning music on again sets allSounds back to true while the sounds channel stays off,
		// so each channel keeps its own flag.
		screen = game.Do("click Music", "screen");
		Assert.False(AM.musicSource.mute);
		Assert.True(AM.soundsSource.mute);
		Assert.Contains("Text Music On Off \"On\"", screen);
		Assert.True(GameRun.GFM.allSounds && !GameRun.GFM.sounds);
		game.Quit();

		// after a restart the saved switches are applied to the sources again: sounds stay muted
		// and music does not.
		screen = game.Start().Do("click Settings", "screen");
		Assert.Contains("Text Sounds On Off \"Off\"", screen);
		Assert.True(GameRun.GFM.AM.soundsSource.mute);
		Assert.False(GameRun.GFM.AM.musicSource.mute);
	}

	[Fact]
	public void NotificationsSwitchOffAndOnAndTheReminderIsNotStacked()
	{
		game.Start();
		// Start gives Output a new StringWriter, so its whole text is this run's output only.
		Assert.Contains("Notification scheduled: id", game.Output.ToString());
		string printed = game.Do("click Settings", "click Notifications", "screen");
		Assert.Contains("Notifications cancelled", printed);
		Assert.Contains("Text Notifications On Off \"Off\"", printed);
		game.Quit();

		printed = game.Start().Do("click Settings", "screen");
		// with notifications off, this start schedules no reminder.
		Assert.DoesNotContain("Notification scheduled", game.Output.ToString());
		Assert.Contains("Text Notifications On Off \"Off\"", printed);
		// switching notifications on here only changes the label; the existing comment below
		// explains why the next start schedules nothing either.
		Assert.Contains("Text Notifications On Off \"On\"", game.Do("click Notifications", "screen"));
		game.Quit();

		// on again: the time of the cancelled reminder, kept in "notif", has not passed yet
		printed = game.Start().Do("click Settings", "screen");
		Assert.DoesNotContain("Notification scheduled", game.Output.ToString());
		Assert.Contains("Text Notifications On Off \"On\"", printed);
	}

	[Fact]
	public void LevelMenusShowNumberedButtonsAndPage()
	{
		game.Start();
		// the first page shows only level 1 open; the other levels are locked, level 10 has its
		// own special image, and the first page dot is lit.
		string screen = game.Do("click Play Star", "wait 1", "screen");
		Assert.Contains("Button Star Level 1 on (190, 1310)", screen);
		Assert.Contains("Text Star Level 1 Number \"01\"", screen);
		Assert.Contains("Button Star Level 2 off", screen);
		Assert.Contains("Image Star Level 10 Special", screen);
		Assert.Contains("Image Star Dot 1 dot on", screen);
		// a page holds 20 levels, so level 21 first appears on the second page.
		Assert.DoesNotContain("Star Level 21 Number", screen);

		screen = game.Do("click Star Next Page", "wait 2", "screen");
		// level 21 sits where level 1 sat, and level 22 is the last of the 22 star levels.
		Assert.Contains("Text Star Level 21 Number \"21\" (190, 1310)", screen);
		Assert.Contains("Text Star Level 22 Number \"22\"", screen);
		Assert.DoesNotContain("Star Level 23 Number", screen);
		Assert.Contains("Image Star Dot 2 dot on", screen);

		// a drag of 500 goes back one page and a drag of -500 goes forward one.
		screen = game.Do("drag Star Levels 500", "wait 2", "screen");
		Assert.Contains("Button Star Level 1 on (190, 1310)", screen);
		screen = game.Do("drag Star Levels -500", "wait 2", "screen");
		Assert.Contains("Text Star Level 21 Number \"21\" (190, 1310)", screen);
	}

	[Fact]
	public void ModesStayLockedUntilTheirStarsAndThenOpen()
	{
		game.Start();
		// tapping a locked mode opens its lock text, which either its close button or the back key
		// hides.
		Assert.Contains("Text Classic Lock Text", game.Do("click Play Classic", "wait 1", "screen"));
		Assert.DoesNotContain("Text Classic Lock Text", game.Do("click Classic Lock Close", "wait 1", "screen"));
		Assert.Contains("Text Moving Lock Text", game.Do("click Play Moving", "wait 1", "screen"));
		Assert.DoesNotContain("Text Moving Lock Text", game.Do("key escape", "wait 1", "screen"));

		// two star levels won with all their stars give 6 stars, which opens classic; the banner
		// is printed while the levels are being won.
		string printed = game.WinStarLevels(2);
		Assert.Contains("Text Classic Unlocked Banner \"Classic mode unlocked!\"", printed);
		string screen = game.Screen();
		Assert.DoesNotContain("Classic Lock Stars", screen);
		Assert.Contains("Image Classic Play Icon", screen);
		// the moving lock counts the same 6 stars towards its 9.
		Assert.Contains("Text Moving Lock Stars \"6 / 9\"", screen);
		Assert.Contains("Button Classic Level 1 on", game.Do("click Play Classic", "wait 1", "screen"));
	}

	[Fact]
	public void ClassicLevelIsPlayedWithBlockedSwipesAndStarsByMoves()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		Tiles fixedCorner = GameRun.GM.TileOf(11), block = GameRun.GM.TileOf(10), corner = GameRun.GM.TileOf(12);
		// none of these three swipes is taken, so every tile stays where it was and the move
		// counter stays at 0.
		game.Slide(11, 1); // a fixed tile
		game.Slide(12, 1); // off the board
		game.Slide(10, 1); // into a taken cell
		Assert.Equal(new Vector3(1, 0), fixedCorner.transform.localPosition);
		Assert.Equal(new Vector3(0, 0), block.transform.localPosition);
		Assert.Equal(new Vector3(3, 0), corner.transform.localPosition);
		Assert.Contains("Text Moves \"0\"", game.Screen());

		// down and up, past the three-star and the two-star targets (2 and 5 moves)
		game.Slide(12, 0); game.Slide(12, 2); game.Slide(12, 0);
		// three moves are more than the three-star target of 2, so the third top star is gone.
		string screen = game.Do("wait 1", "screen");
		Assert.Contains("Text Moves \"3\"", screen);
		Assert.DoesNotContain("Top Star 3", screen);
		// six moves are more than the two-star target of 5, so only one star is left.
		game.Slide(12, 2); game.Slide(12, 0); game.Slide(12, 2);
		screen = game.Do("wait 1", "screen");
		Assert.DoesNotContain("Top Star 2", screen);
		Assert.Contains("Top Star 1", screen);

		// Solve plays the level's 2 solution moves on a board that is back in its start layout
		// after six up-and-down moves, so the total is 6 + 2 = 8, and 8 becomes the best on a
		// first win.
		screen = game.Solve();
		Assert.Contains("Text Solved In \"Solved in 8 moves\"", screen);
		Assert.Contains("Text Target Best \"Target: 2   Best: 8\"", screen);
		Assert.Contains("Won Star 1", screen);
		Assert.DoesNotContain("Won Star 2", screen);
	}


	[Fact]
	public void StarLevelCollectsTheStarsOnThePath()
	{
		game.Start().Open("Star", 1);
		string screen = game.Screen();
		// splitting on the text gives one more piece than there are matches, so 4 pieces mean 3
		// stars on the board.
		Assert.Equal(3, screen.Split("Star - star").Length - 1);

		// a swipe begun while the last swipe's tile still slides moves its own tile into its own cell
		screen = game.Do("swipe 220 640 0 85", "swipe 647 1280 -213 0", "wait 1", "screen");
		Assert.Contains("Sprite Corner 1 corner corner 0 (433, 1280)", screen);
		// gameTiles is indexed [x, y], and each tile is recorded in the cell it ended in.
		Assert.Equal("Straight 3 Corner 1", GameRun.GM.gameTiles[0, 1]?.name + " " + GameRun.GM.gameTiles[1, 3]?.name);
		// one step back is taken, then Solve plays the solution; all three stars are collected and
		// none are left on the board.
		game.Do("click Step Back", "wait 1");

		screen = game.Solve();
		Assert.Contains("Text Target Best \"Collected stars: 3\"", screen);
		Assert.Contains("Won Star 3", screen);
		Assert.DoesNotContain("Star - star", screen);
	}

	[Fact]
	public void MovingLevelIsWonOrLostWhileTheBallRolls()
	{
		game.Start().WinStarLevels(3);
		game.Open("Moving", 1);
		BallScript ball = GameRun.GM.ball.GetComponent<BallScript>();
		// the ball is not yet rolling when the level opens.
		Assert.False(ball.moving);
		// a tile slid away as the ball reaches it ends in its cell
		game.Do("wait 2.5", "swipe 220 1067 200 0", "wait 2.2167", "swipe 433 1067 -200 0");
		// "Try again" on the won panel means the level was lost.
		Assert.Contains("Text Solved In \"Try again\"", game.Do("wait 8", "screen"));
		// the tile that was slid away as the ball reached it is back in its start cell at (0, 2).
		Assert.Equal(new Vector3(0, 2), GameRun.GM.TileOf(5).transform.localPosition);

		game.Do("click Won Restart", "wait 3");
		game.Slide(5, 1);
		// the loop polls every tenth of a second until the ball is on tile 5, and only then tries
		// the slide back.
		while (ball.tile == null || ball.tile.gameId != 5)
			game.Do("wait 0.1");
		game.Slide(5, 3); // the tile under the ball goes back
		string screen = game.Do("wait 12", "screen");
		// the slide back under the ball is not taken: tile 5 stays one cell to the right at (1,
		// 2), and the level counts one move.
		Assert.Equal(new Vector3(1, 2), GameRun.GM.TileOf(5).transform.localPosition);
		Assert.Contains("Text Solved In \"Solved in 1 moves\"", screen);

		// faster: the ball is further along after the same time (after a restart that cuts a slide off)
		game.Do("click Won Restart", "wait 3", "swipe 433 1280 0 -64", "click Restart", "wait 3");
		game.Slide(5, 1);
		game.Do("wait 3");
		// the ball's path here runs down the screen, so after the same 3 seconds a smaller y means
		// the ball went further.
		Vector3 normal = ball.transform.position;
		game.Do("click Won Restart", "wait 3", "click Faster");
		game.Slide(5, 1);
		game.Do("wait 3");
		Assert.True(ball.transform.position.y < normal.y);
	}

	[Fact]
	public void ProgressIsKeptAcrossRestartsAndANewVersion()
	{
		game.Start().Open("Star", 1);
		game.Solve();
		// the win gives 3 stars to level 1, opens level 2, and shows 3 stars in the star menu.
		string screen = game.Do("click Won Levels", "wait 1", "screen");
		Assert.Contains("Image Star Level 1 Star 3", screen);
		Assert.Contains("Button Star Level 2 on", screen);
		Assert.Contains("Text Star Menu Stars \"3\"", screen);
		game.Quit();

		screen = game.Start().Screen();
		// after the restart, the classic lock counts the same 3 stars towards its 6.
		Assert.Contains("Text Star Stars \"3 / 66\"", screen);
		Assert.Contains("Text Classic Lock Stars \"3 / 6\"", screen);
		Assert.Contains("Button Star Level 2 on", game.Do("click Play Star", "wait 1", "screen"));
		game.Quit();

		// an older version's save, one level short
		string file = Path.Combine(game.Data, "save.json");
		Save old = JsonUtility.FromJson<Save>(File.ReadAllText(file));
		// index 21 is the 22nd and last star level.
		old.starLevelsSave.RemoveAt(21);
		File.WriteAllText(file, JsonUtility.ToJson(old));
		// with firstRun set to 6 before the first frame, the start brings the save back to 22 star
		// levels: the restored one is locked, and level 1's 1 move and 3 stars, the next level and
		// the total stay as they were.
		game.Start(beforeFirstFrame: () => PlayerPrefs.SetInt("firstRun", 6));
		Save save = SaveManager.ReturnSaveFile();
		Assert.Equal(22, save.starLevelsSave.Count);
		Assert.Equal(1, save.starLevelsSave[21].locked);
		Assert.Equal(1, save.starLevelsSave[0].moves);
		Assert.Equal(3, save.starLevelsSave[0].stars);
		Assert.Equal(2, save.nextStarLevel);
		Assert.Equal(3, save.totalStarStars);
	}

	[Fact]
	public void StepBackUndoesTheLastMoveAndItsStar()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		// going up, down and up again makes three moves, one over the target of 2.
		game.Slide(12, 0); game.Slide(12, 2); game.Slide(12, 0);
		Assert.DoesNotContain("Top Star 3", game.Do("wait 1", "screen"));

		// a second tap while the tile slides back is not taken
		string screen = game.Do("click Step Back", "click Step Back", "wait 1", "screen");
		// tile 12 goes (3, 0) up to (3, 1), down to (3, 0), up to (3, 1), and the step back
		// returns it to (3, 0); the move count drops to 2 and the third star comes back.
		Assert.Contains("Text Moves \"2\"", screen);
		Assert.Contains("Top Star 3", screen);
		Assert.Equal(new Vector3(3, 0), GameRun.GM.TileOf(12).transform.localPosition);

		// the first level's hint done on a board that a step back changed: no path, no win
		game.Do("click Hint", "wait 1");
		game.Slide(12, 0);
		game.Do("click Step Back", "wait 1");
		game.Slide(12, 3);
		// nine seconds is long enough for a won panel to appear, so no "Solved in" means the level
		// was not won.
		Assert.DoesNotContain("Solved in", game.Do("wait 9", "screen"));
	}

	[Fact]
	public void RestartBuildsTheLevelAgain()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		game.Slide(12, 0);
		Assert.Contains("Text Moves \"1\"", game.Screen());

		// a restart resets the move counter, puts tile 12 back at (3, 0) and gives back all three
		// top stars.
		string screen = game.Do("click Restart", "wait 3", "screen");
		Assert.Contains("Text Moves \"0\"", screen);
		Assert.Equal(new Vector3(3, 0), GameRun.GM.TileOf(12).transform.localPosition);
		Assert.Equal(3, screen.Split("Image Top Star").Length - 1);

		// a restart ends the first level's free hint
		Assert.Contains("Button Hint on", game.Do("click Hint", "wait 1", "click Restart", "wait 3", "screen"));
	}

	[Fact]
	public void HintShowsEachMoveUndoesWrongOnesAndWins()
	{
		game.Start().Open("Star", 1);
		game.Solve();
		game.Do("click Won Next", "wait 3");
		// the first level's hint was free, so using one on level 2 takes the count from 3 to 2.
		Assert.Contains("Text Hint Label \"Hint(2)\"", game.Do("click Hint", "wait 3", "screen"));
		// mode 1 is star mode, and index 1 is its second level.
		MovesHistory first = GameRun.Solution(1, 1)[0];
		Tiles tile = GameRun.GM.TileOf(first.id);
		Assert.Contains("Sprite Hand", game.Screen());
		// the hand sprite is placed on the tile the hint moves first.
		Assert.Equal(tile.transform.position, GameRun.GM.hand.transform.position);

		// a wrong move, one that the board allows, is undone
		Tiles wrong = null;
		int direction = 0;
		// the search looks for a movable tile and direction that is not the hint's move and that
		// lands on an empty cell inside the 4 x 4 board; the inner loop stops once one is found.
		foreach (GameObject g in GameRun.GM.gameTiles)
			for (int d = 0; d < 4 && g != null && wrong == null; d++)
			{
				Vector3 to = g.transform.localPosition + (Vector3)GameManager.dirs[d];
				Tiles t = g.GetComponent<Tiles>();
				if (t.movable && (t != tile || d != first.move) && to.x >= 0 && to.y >= 0 && to.x < 4 && to.y < 4 && GameRun.GM.gameTiles[(int)to.x, (int)to.y] == null)
				{
					wrong = t;
					direction = d;
				}
			}
		Vector3 cell = wrong.transform.localPosition;
		game.Slide(wrong.gameId, direction);
		game.Do("wait 1");
		// the wrong move is undone, putting the tile back in its cell and leaving the move history
		// empty.
		Assert.Equal(cell, wrong.transform.localPosition);
		Assert.Empty(GameRun.GM.movesHistory);

		Assert.Contains("Won Star 3", game.Solve());
		// levels 3 and 4 each use one more hint, taking the count from 2 to 0.
		for (int level = 3; level <= 4; level++)
		{
			game.Do("click Won Next", "wait 3", "click Hint", "wait 3");
			game.Solve();
		}
		// on level 5 there are no hints left, so the hint button is off.
		Assert.Contains("Button Hint off", game.Do("click Won Next", "wait 3", "screen"));
	}

	[Fact]
	public void FreeHintArrivesAfterTheIntervalCountedAcrossRestarts()
	{
		// the first run plays 200 seconds before it quits.
		game.Start().Do("wait 200");
		game.Quit();
		game.Start().Do("wait 90");
		// after 200 + 90 = 290 seconds no free hint has come yet; by 305 seconds one has, so the
		// hint timer carries across the restart.
		Assert.Equal(3, SaveManager.ReturnSaveFile().numberOfHints);
		game.Do("wait 15");
		Assert.Equal(4, SaveManager.ReturnSaveFile().numberOfHints);
		Assert.Contains("Text Hint Label \"Hint(4)\"", game.Open("Star", 1) + game.Screen());
	}

	[Fact]
	public void BetweenLevelsNextLevelsAndHome()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		game.Solve();
		// after the first classic level, "Next" opens level 2.
		Assert.Contains("Text Level Number \"2\"", game.Do("click Won Next", "wait 3", "screen"));
		Assert.Contains("Button Classic Level 1 on", game.Do("click Levels", "wait 1", "screen"));
		game.Do("click Classic Level 2", "wait 3");
		game.Solve();
		game.Do("click Won Next", "wait 3");
		// the last level is on the larger board
		Assert.Equal(5, Camera.main.orthographicSize);
		Assert.Contains("Sprite Board 5x5", game.Screen());
		string screen = game.Solve();
		// on the last level the won panel offers Home in place of Next.
		Assert.Contains("Button Won Home on", screen);
		Assert.DoesNotContain("Button Won Next", screen);
		Assert.Contains("Button Classic Level 3 on", game.Do("click Won Levels", "wait 1", "screen"));
		game.Do("click Classic Level 3", "wait 3");
		game.Solve();
		screen = game.Do("click Won Home", "wait 3", "screen");
		Assert.Contains("Button Play Classic on", screen);
		// after the last classic level is won, the main menu shows a classic badge.
		Assert.Contains("Image Classic Badge", screen);
	}

	[Fact]
	public void PauseAndTheBackKey()
	{
		game.Start().Open("Star", 1);
		Assert.Contains("Text Paused", game.Do("click Pause", "wait 1", "screen"));
		// pausing stops game time.
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain("Text Paused", game.Do("click Resume", "wait 1", "screen"));
		Assert.Contains("Text Paused", game.Do("key escape", "wait 1", "screen"));
		Assert.DoesNotContain("Text Paused", game.Do("key escape", "wait 1", "screen"));
		// losing and then regaining focus pauses the game.
		Assert.Contains("Text Paused", game.Do("focus off", "focus on", "wait 1", "screen"));
		game.Do("click Resume", "wait 1");

		// not while the ball rolls
		game.Slide(GameRun.Solution(1, 0)[0].id, GameRun.Solution(1, 0)[0].move);
		// once the path is complete, the back key does not pause.
		Assert.DoesNotContain("Text Paused", game.Do("key escape", "wait 0.2", "screen")); // the path is complete
		while (!GameRun.GM.ball.GetComponent<BallScript>().moving)
			game.Do("wait 0.1");
		// while the ball rolls, the pause button is not taken either.
		Assert.DoesNotContain("Text Paused", game.Do("click Pause", "wait 0.2", "screen"));

		// the back key: a mode menu, the main menu's quit screen, and quitting
		game.Do("wait 8", "click Won Levels", "wait 1");
		// the back key goes from a mode menu to the main menu, then opens the quit screen there,
		// and a third press closes it.
		Assert.Contains("Button Play Star", game.Do("key escape", "wait 1", "screen"));
		Assert.Contains("Text Really Quit", game.Do("key escape", "wait 1", "screen"));
		Assert.DoesNotContain("Text Really Quit", game.Do("key escape", "wait 1", "screen"));
		game.Do("wait 2", "click Quit", "wait 1", "click Quit Yes");
		float played = Time.unscaledTime;
		game.Do("wait 1");
		// after Quit Yes the player has stopped, so unscaled time no longer moves.
		Assert.Equal(played, Time.unscaledTime);
		// quitting writes the play time into hintsTimer in the file on disk.
		Assert.True(JsonUtility.FromJson<Save>(File.ReadAllText(Path.Combine(game.Data, "save.json"))).hintsTimer > 20);
	}

	[Fact]
	public void ScreenShapesGetTheirLayouts()
	{
		// a 1536 x 2048 screen (0.75 wide for each unit of height) gets its own layout: a board
		// scale of 0.85 with the button centred at x 768.
		Assert.Contains("Button Play Star on (768, 1222)", game.Start(1536, 2048).Screen());
		Assert.Equal(0.85f, GameRun.GFM.gameParent.transform.localScale.x);
		Assert.Contains("Button Hint on (768, 228)", game.Open("Star", 1) + game.Screen());
		// Start is called again without Quit, which restarts the game on the same data folder at a
		// new size; at 1280 x 1920 (about 0.67) the board scale is 0.95.
		Assert.Contains("Button Play Star on (640, 1327)", game.Start(1280, 1920).Screen());
		Assert.Equal(0.95f, GameRun.GFM.gameParent.transform.localScale.x);
		game.Start(1200, 1920);
		// at 1200 x 1920 (0.625) the board keeps a scale of 1, and the level pages are scaled to
		// 0.95.
		Assert.Equal(1f, GameRun.GFM.gameParent.transform.localScale.x);
		Assert.Equal(0.95f, GameRun.GFM.SLM.twentyLevelParents[0].transform.localScale.x);
	}

	[Fact]
	public void TouchLogsTheUIElementsUnderTheFinger()
	{
		// a touch prints each canvas element under the finger; (540, 1290) is where the Play Star
		// button sits.
		string printed = game.Start().Do("touch 540 1290");
		Assert.Contains("Canvas - Hit Play Star", printed);
	}
}
