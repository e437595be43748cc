/*
 * Pool for straight tiles. CreateTile takes the tile at currID, positions it, sets its movable
 * flag and rotation, and has it check itself. ResetTile hides one tile and moves it to the list
 * end. ResetAllTiles reparents, centres, stops and hides every tile, then restarts from index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Straights : MonoBehaviour 
{

	public List<GameObject> straightTiles;
	public GameObject dispenserParent;

	/// <summary>
	/// Starts at 0. CreateTile raises it by one and ResetTile lowers it by one, so calls need
	/// CheckCount to be true before creating.
	/// </summary>
	private int currID;

	private void Start()
	{
		foreach (GameObject tile in straightTiles)
		{
			tile.SetActive(false);
		}

		currID = 0;
	}

	public GameObject CreateTile(int x, int y, int rotation, bool movable)
	{
		// Clamps a count pushed below zero by extra ResetTile calls, so indexing starts at the
		// first tile again.
		if (currID < 0) currID = 0;
		straightTiles[currID].SetActive(true);
		straightTiles[currID].transform.localPosition = new Vector3(x, y);
		straightTiles[currID].GetComponent<Tiles>().movable = movable;
		straightTiles[currID].GetComponent<Tiles>().rotation = rotation;
		straightTiles[currID].GetComponent<Tiles>().CheckEverything();
		currID++;

		return straightTiles[currID - 1];
	}

	public bool CheckCount()
	{
		if (currID < straightTiles.Count)
		{
			return true;
		}
		else return false;
	}

	public void ResetTile(GameObject res)
	{
		res.SetActive(false);
		int ind = 0;

		for (int i = 0; i < straightTiles.Count; i++)
		{
			if (straightTiles[i] == res)
			{
				ind = i;
				break;
			}
		}

		straightTiles.Remove(straightTiles[ind]);
		res.transform.parent = dispenserParent.transform;
		straightTiles.Add(res);

		currID--;
	}

	public void ResetAllTiles()
	{
		foreach (GameObject tileGO in straightTiles)
		{
			tileGO.transform.parent = dispenserParent.transform;
			tileGO.transform.localPosition = Vector3.zero;
			// Stopping coroutines before deactivation leaves no running tile routine to resume
			// when the tile is handed out again.
			tileGO.GetComponent<Tiles>().StopAllCoroutines();
			tileGO.SetActive(false);
		}
		currID = 0;
	}
}
