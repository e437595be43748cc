using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Runs the game as its start builds it, in a fresh data folder, driven by the device's commands.
public class GameRun
{
	public string Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	public StringWriter Output;

	//a start (or a restart on the same data folder), until the main menu is in place
	public GameRun Start(int width = 1080, int height = 1920, Action beforeFirstFrame = null)
	{
		Output = new StringWriter();
		Player.Load(width, height, Data, GameStart.BuildScene);
		Player.Out = Output;
		beforeFirstFrame?.Invoke();
		Do("wait 3");
		return this;
	}

	//runs the commands and returns what they printed
	public string Do(params string[] commands)
	{
		int from = Output.GetStringBuilder().Length;
		foreach (string c in commands)
			Player.Command(c);
		return Output.ToString().Substring(from);
	}

	public string Screen() => Do("screen");

	public void Quit() => Player.Run(new StringReader("quit"), Output);

	public static GameManager GM => GameObject.Find("Managers").GetComponent<GameManager>();
	public static GameFlowManager GFM => GameObject.Find("Managers").GetComponent<GameFlowManager>();

	//opens level number (1-based) of a mode from the main menu and waits until it can be played
	public string Open(string mode, int number)
	{
		return Do("click Play " + mode, "click " + mode + " Level " + number, "wait 3");
	}

	//a finger slides the tile with this gameId one cell in a direction (0 up, 1 right, 2 down, 3 left)
	public string Slide(int gameId, int direction)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(GM.TileOf(gameId).transform.position);
		Vector2 d = GameManager.dirs[direction] * 200;
		return Do($"swipe {(int)p.x} {(int)p.y} {(int)d.x} {(int)d.y}", "wait 0.4");
	}

	//the level's solution, as its hint gives it
	public static List<MovesHistory> Solution(int mode, int id)
	{
		return (mode == 0 ? HintsManager.classicHintsList : mode == 1 ? HintsManager.starHintsList : HintsManager.movingHintsList)[id];
	}

	//plays the solution of the level on the board, then waits for the won panel
	public string Solve(int count = int.MaxValue)
	{
		string printed = "";
		List<MovesHistory> moves = Solution(GM.typeOfThisLevel, GM.thisLevelID);
		for (int i = 0; i < moves.Count && i < count; i++)
			printed += Slide(moves[i].id, moves[i].move);
		return printed + Do("wait 8", "screen");
	}

	//wins the first star levels with all their stars and goes back to the main menu
	public string WinStarLevels(int count)
	{
		string printed = Open("Star", 1) + Solve();
		for (int i = 1; i < count; i++)
			printed += Do("click Won Next", "wait 3") + Solve();
		return printed + Do("click Won Levels", "click Star Back", "wait 5");
	}

	//runs with the machine's language set to language
	public static string WithLanguage(string language, Func<string> run)
	{
		string old = Environment.GetEnvironmentVariable("LC_ALL");
		Environment.SetEnvironmentVariable("LC_ALL", language);
		try
		{
			return run();
		}
		finally
		{
			Environment.SetEnvironmentVariable("LC_ALL", old);
		}
	}
}
