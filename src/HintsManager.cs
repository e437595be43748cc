using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds each level's solution moves (shipped in Resources/Hints, copied to
/// persistentDataPath/Hints on a first run) and gives a free hint each hintInterval seconds.
/// </summary>
public class HintsManager : MonoBehaviour {

	public GameFlowManager GFM;
	public int currentHintCount; //hints held, from the save
	public float timeFromStart; //seconds counted toward the next free hint, saved as hintsTimer
	public float hintInterval; //seconds between two free hints

	public static List<List<MovesHistory>> classicHintsList;
	public static List<List<MovesHistory>> starHintsList;
	public static List<List<MovesHistory>> movingHintsList;

	static string[] modes = { "classic", "star", "moving" };

	//prepares the hint data fresh from what ships with the game
	public IEnumerator FirstStart ()
	{
		Directory.CreateDirectory (Application.persistentDataPath + "/Hints");
		foreach (string mode in modes)
			File.WriteAllText (Application.persistentDataPath + "/Hints/" + mode + ".txt", Resources.Load<TextAsset> ("Hints/" + mode).text);
		yield return null;
	}

	public void LoadHints ()
	{
		classicHintsList = ReadHints ("classic");
		starHintsList = ReadHints ("star");
		movingHintsList = ReadHints ("moving");
	}

	//one line a level: "ID:MOVE ID:MOVE ..."
	static List<List<MovesHistory>> ReadHints (string mode)
	{
		List<List<MovesHistory>> hints = new List<List<MovesHistory>> ();
		foreach (string line in File.ReadAllLines (Application.persistentDataPath + "/Hints/" + mode + ".txt"))
		{
			List<MovesHistory> moves = new List<MovesHistory> ();
			foreach (string pair in line.Split (' '))
			{
				string[] p = pair.Split (':');
				moves.Add (new MovesHistory (int.Parse (p[0]), int.Parse (p[1])));
			}
			hints.Add (moves);
		}
		return hints;
	}

	//runs all game long from the saved timer: one hint more each time the interval passes, saved and shown
	public IEnumerator HintsTimer ()
	{
		timeFromStart = SaveManager.ReturnSaveFile ().hintsTimer;
		while (true)
		{
			yield return null;
			timeFromStart += Time.deltaTime;
			if (timeFromStart >= hintInterval)
			{
				timeFromStart = 0;
				currentHintCount++;
				GFM.SaveHintsCount ();
				GFM.UIM.HintCollect ();
			}
		}
	}
}
