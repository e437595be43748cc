/*
 * These tests check the game's rules one at a time, often by changing the data folder's files and
 * then restarting. StartWithStarLevel writes a star level file, and some tests edit save.json and
 * write it back. Results are read from the printed screen, from SaveManager.ReturnSaveFile() for
 * the running game's save, and from SaveOnDisk for what reached the file. Each test has its own
 * GameRun, and so its own data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules under the play: paths, stars, the save, the locks, the switches, hints, languages and the back key.
public class RuleTests
{
	GameRun game = new GameRun();

	//a restart on our own star levels: LoadLevels reads the data folder's copies after a first start
	void StartWithStarLevel(string tiles)
	{
		// the first start and quit make the data folder's copies, which the next start reads.
		game.Start().Quit();
		// each "; " in tiles becomes a new line, giving one tile per line after the header line.
		File.WriteAllText(Path.Combine(game.Data, "Levels", "star.txt"), "level 4 1 4 0\n" + tiles.Replace("; ", "\n") + "\n");
		game.Start().Open("Star", 1);
	}

	/// <summary>
	/// this reads the file itself, so it shows only what the game has written.
	/// </summary>
	Save SaveOnDisk() => JsonUtility.FromJson<Save>(File.ReadAllText(Path.Combine(game.Data, "save.json")));

	[Theory]
	[InlineData("start 0 0 1 0 0; straight 1 0 1 0 0; end 2 0 1 0 0", true)]
	[InlineData("start 0 0 1 0 0; straight 1 0 0 0 0; end 2 0 1 0 0", false)] // the neighbour's exits face away
	[InlineData("start 0 0 3 0 0; straight 1 0 1 0 0; end 2 0 1 0 0", false)] // the start's exit leaves the board
	[InlineData("start 0 0 1 0 0; empty 1 0 0 0 0; end 2 0 1 0 0", false)]
	[InlineData("start 0 0 1 0 0; corner 1 0 2 0 0; end 1 1 0 0 0", true)] // left and up, into the end from below
	[InlineData("start 0 0 1 0 0; corner 1 0 2 0 0; end 1 1 1 0 0", false)] // the end opens to the left
	[InlineData("start 0 1 2 0 0; corner 0 0 3 0 0; corner 1 0 2 0 0; end 1 1 0 0 0", true)]
	[InlineData("start 0 1 2 0 0; corner 0 0 1 0 0; corner 1 0 2 0 0; end 1 1 0 0 0", false)]
	public void PathFinderFollowsTheTilesExitsToTheEnd(string tiles, bool complete)
	{
		StartWithStarLevel(tiles);
		// PathFinder is called straight after the level opens, before any move.
		Assert.Equal(complete, GameRun.GM.PathFinder());
	}

	[Fact]
	public void StarModeCountsOnlyTheStarsOnThePath()
	{
		StartWithStarLevel("start 0 0 1 0 0; end 2 0 1 0 0; straight 1 1 1 1 1; empty 3 3 0 0 1");
		// tile 2 slides down from (1, 1) into the gap at (1, 0) between start and end; the star on
		// the empty tile at (3, 3) stays off the path.
		game.Slide(2, 2);
		Assert.Contains("Text Target Best \"Collected stars: 1\"", game.Do("wait 8", "screen"));
		Assert.Equal(1, SaveManager.ReturnSaveFile().totalStarStars);
	}

	[Fact]
	public void ClassicStarsFollowTheMovesAndTheBestIsKept()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		// up, down, up and left make 4 moves, over the target of 2 but within 5, so the win gives
		// two stars.
		game.Slide(12, 0); game.Slide(12, 2); game.Slide(12, 0); game.Slide(12, 3);
		string screen = game.Do("wait 8", "screen");
		Assert.Contains("Text Solved In \"Solved in 4 moves\"", screen);
		Assert.Contains("Won Star 2", screen);
		Assert.DoesNotContain("Won Star 3", screen);
		Assert.Equal(2, SaveManager.ReturnSaveFile().totalClassicStars);

		game.Do("click Won Restart", "wait 3");
		// a 2-move win makes 2 the best and raises the total from 2 to 3, since the level's stars
		// are replaced rather than added.
		Assert.Contains("Text Target Best \"Target: 2   Best: 2\"", game.Solve());
		Assert.Equal(3, SaveManager.ReturnSaveFile().totalClassicStars);

		game.Do("click Won Restart", "wait 3");
		game.Slide(12, 0); game.Slide(12, 2); game.Slide(12, 0); game.Slide(12, 3);
		game.Do("wait 8");
		// a later 4-move win keeps the better result of 2 moves and 3 stars.
		Assert.Equal(2, SaveOnDisk().classicLevelsSave[0].moves);
		Assert.Equal(3, SaveOnDisk().classicLevelsSave[0].stars);
	}

	[Fact]
	public void FirstSaveOpensOnlyTheStarMode()
	{
		game.Start();
		Save save = SaveOnDisk();
		Assert.Equal((1, 0, 0, 3), (save.nextStarLevel, save.nextClassicLevel, save.nextMovingLevel, save.numberOfHints));
		Assert.Equal((22, 3, 3), (save.starLevelsSave.Count, save.classicLevelsSave.Count, save.movingLevelsSave.Count));
		// the first classic level is already open in the save, even though the mode is locked by
		// stars.
		Assert.Equal((0, 1), (save.classicLevelsSave[0].locked, save.classicLevelsSave[1].locked));
	}

	[Fact]
	public void NewVersionOpensTheFirstNewLevelOnlyAfterASolvedOne()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		game.Solve();
		game.Quit();
		Save old = SaveOnDisk();
		// this removes classic and moving levels 2 and 3, as in a save from an older version.
		old.classicLevelsSave.RemoveRange(1, 2);
		old.movingLevelsSave.RemoveRange(1, 2);
		File.WriteAllText(Path.Combine(game.Data, "save.json"), JsonUtility.ToJson(old));

		game.Start(beforeFirstFrame: () => PlayerPrefs.SetInt("firstRun", 6));
		Save save = SaveOnDisk();
		// classic level 2 opens because level 1 was solved, and level 3 stays locked; no moving
		// level was solved, so moving level 2 stays locked and nextMovingLevel is 0.
		Assert.Equal((0, 1, 2), (save.classicLevelsSave[1].locked, save.classicLevelsSave[2].locked, save.nextClassicLevel));
		Assert.Equal((3, 1, 0), (save.movingLevelsSave.Count, save.movingLevelsSave[1].locked, save.nextMovingLevel));
	}

	[Fact]
	public void MovingModeOpensWithTheStarsOfEveryMode()
	{
		game.Start().WinStarLevels(2);
		game.Open("Classic", 1);
		// the 6 star-mode stars plus this level's 3 reach the moving lock's 9.
		Assert.Contains("Text Moving Unlocked Banner \"Moving mode unlocked!\"", game.Solve());
		game.Do("click Won Levels", "click Classic Back", "wait 5");
		Assert.Contains("Button Moving Level 1 on", game.Do("click Play Moving", "wait 1", "screen"));
	}

	[Fact]
	public void SoundSwitchesFollowTheirRules()
	{
		game.Start().Do("click Settings", "click All Sounds");
		GameFlowManager GFM = GameRun.GFM;
		// "All Sounds" off keeps the music and sounds flags as they were.
		Assert.True(!GFM.allSounds && GFM.music && GFM.sounds); // all off keeps the channels' flags
		game.Do("click All Sounds");
		Assert.True(GFM.allSounds && !GFM.AM.musicSource.mute && !GFM.AM.soundsSource.mute);
		game.Do("click Music");
		Assert.True(GFM.allSounds && GFM.AM.musicSource.mute);
		game.Do("click Sounds");
		// once both channels are off, allSounds turns off too.
		Assert.False(GFM.allSounds); // both off
		game.Do("click Sounds");
		Assert.True(GFM.allSounds && GFM.sounds && !GFM.music);

		// from music off and sounds on, this leaves music on and sounds off; the pause, resume and
		// focus changes must keep the ball and sounds sources muted.
		game.Do("click Music", "click Sounds", "click Settings Back");
		game.Open("Star", 1);
		game.Do("click Pause", "wait 1", "click Resume", "wait 1", "focus off", "focus on", "wait 1", "click Resume");
		Assert.True(GFM.AM.ballSoundSource.mute && GFM.AM.soundsSource.mute);
		Assert.False(GFM.AM.musicSource.mute);
	}

	[Fact]
	public void FreeHintIsShownInTheLevelAndOnTheWonPanel()
	{
		game.Start().Open("Star", 1);
		// the test waits second by second until the free hint arrives.
		while (GameRun.GFM.HM.currentHintCount == 3)
			game.Do("wait 1");
		string screen = game.Screen();
		Assert.Contains("Text Hint Plus \"+1\"", screen);
		Assert.Contains("Text Hint Label \"Hint(4)\"", screen);

		game.Solve();
		// a second free hint arrives while the won panel is open and is kept in the file as 5.
		while (GameRun.GFM.HM.currentHintCount == 4)
			game.Do("wait 1");
		Assert.Contains("Text Won Hint Count \"Hint(", game.Screen());
		Assert.Equal(5, SaveOnDisk().numberOfHints);
	}

	[Theory]
	[InlineData("es_ES.UTF-8", 3, "Modo estrellas", "¡Tus puzles te esperan!")]
	[InlineData("fr_FR.UTF-8", 4, "Mode étoiles", "Tes puzzles t'attendent !")]
	[InlineData("it_IT.UTF-8", 5, "Modalità stelle", "I tuoi puzzle ti aspettano!")]
	[InlineData("pt_BR.UTF-8", 6, "Modo estrelas", "Seus quebra-cabeças esperam!")]
	[InlineData("en_GB.UTF-8", 1, "Star Mode", "Your puzzles are waiting!")]
	[InlineData("ja_JP.UTF-8", 1, "Star Mode", "Your puzzles are waiting!")]
	public void SystemLanguagePicksTheTextsAndTheReminder(string system, int saved, string starMode, string reminder)
	{
		Assert.Contains("Text Star Label \"" + starMode + "\"", GameRun.WithLanguage(system, () => game.Start().Screen()));
		Assert.Equal(saved, PlayerPrefs.GetInt("language"));
		Assert.Contains("\"" + reminder + "\"", game.Output.ToString());
	}

	[Fact]
	public void BackKeyLeavesSettingsAndInfoButNotTheWonPanel()
	{
		game.Start();
		// the back key leaves settings and info for the main menu.
		Assert.Contains("Button Play Star", game.Do("click Settings", "key escape", "wait 1", "screen"));
		Assert.Contains("Button Play Star", game.Do("click Info", "key escape", "wait 1", "screen"));
		game.Open("Star", 1);
		game.Solve();
		// on the won panel the back key neither pauses nor closes the panel.
		string screen = game.Do("key escape", "wait 1", "screen");
		Assert.DoesNotContain("Text Paused", screen);
		Assert.Contains("Button Won Next on", screen);
	}

	[Fact]
	public void ReminderTimeIsReadBackAfterTheMachinesLanguageChanged()
	{
		// the first start runs under German formats and the second under US formats, so the
		// reminder time saved by the first is read back under different formats; reaching the main
		// menu shows the start got through.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		game.Start().Quit();
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		Assert.Contains("Button Play Star on (540, 1290)", game.Start().Screen());
	}

	[Fact]
	public void EveryLanguageHoldsEveryTextTheGameReads()
	{
		game.Start().Do("click Settings");
		LocalizationManager LcM = GameRun.GFM.LcM;
		foreach (string language in new[] { "English", "German", "Spanish", "French", "Italian", "Portuguese" })
		{
			game.Do("click " + language);
			// after each language switch, every public string field whose name does not end in
			// "Key" must have a text; the failure message names the language and the field.
			foreach (System.Reflection.FieldInfo f in typeof(LocalizationManager).GetFields())
				if (f.FieldType == typeof(string) && !f.Name.EndsWith("Key"))
					Assert.False(string.IsNullOrEmpty((string)f.GetValue(LcM)), language + " " + f.Name);
		}
	}
}
