/*
 * Hands out corner tiles from a fixed pool in list order: CreateTile activates, places and
 * configures the next unused one, ResetTile hands one back, and ResetAllTiles hides all of them
 * and starts over.
 */
using System.Collections.Generic;
using UnityEngine;

public class Corners : MonoBehaviour 
{

	public List<GameObject> cornerTiles;
	public GameObject dispenserParent;

	/// <summary>
	/// Index of the next free tile. CreateTile needs it below the list count, and CheckCount
	/// reports whether that holds.
	/// </summary>
	private int currID;

	private void Start()
	{
		foreach (GameObject tile in cornerTiles)
		{
			tile.SetActive(false);
		}

		currID = 0;
	}

	public GameObject CreateTile(int x, int y, int rotation, bool movable)
	{
		if (currID < 0) currID = 0;
		cornerTiles[currID].SetActive(true);
		cornerTiles[currID].transform.localPosition = new Vector3(x, y);
		cornerTiles[currID].GetComponent<Tiles>().movable = movable;
		cornerTiles[currID].GetComponent<Tiles>().rotation = rotation;
		cornerTiles[currID].GetComponent<Tiles>().CheckEverything();
		currID++;

		return cornerTiles[currID - 1];
	}

	public bool CheckCount()
	{
		if (currID < cornerTiles.Count)
		{
			return true;
		}
		else return false;
	}

	public void ResetTile(GameObject res)
	{
		res.SetActive(false);
		int ind = 0;

		for (int i = 0; i < cornerTiles.Count; i++)
		{
			if (cornerTiles[i] == res)
			{
				ind = i;
				break;
			}
		}

		// Moving the freed tile to the end keeps free tiles from currID onward. With A,B,C and two
		// handed out, freeing A gives B,C,A and currID 1, so C comes next.
		cornerTiles.Remove(cornerTiles[ind]);
		res.transform.parent = dispenserParent.transform;
		cornerTiles.Add(res);

		currID--;
	}

	public void ResetAllTiles()
	{
		foreach (GameObject tileGO in cornerTiles)
		{
			tileGO.transform.parent = dispenserParent.transform;
			tileGO.transform.localPosition = Vector3.zero;
			tileGO.GetComponent<Tiles>().StopAllCoroutines();
			tileGO.SetActive(false);
		}
		currID = 0;
	}
}
