/*
 * Switches the play field between a four-tile and a five-tile board by toggling the matching board
 * object and moving and zooming the camera. It starts on four.
 */
using UnityEngine;

public class SizeManager : MonoBehaviour 
{
	public GameObject fourTiles;
	public GameObject fiveTiles;
	public Camera mainCamera;

	/// <summary>
	/// True while the four-tile board is shown. SetSize only acts when the request differs from
	/// this, and it ignores sizes other than 4 and 5.
	/// </summary>
	private bool fourOrFive;

	private void Awake()
	{
		SetFourTiles();
		fourOrFive = true;
	}

	public void SetSize(int size)
	{
		if (size == 4)
		{
			if (!fourOrFive)
			{
				SetFourTiles();
				fourOrFive = true;
			}
		}
		else if (size == 5)
		{
			if (fourOrFive)
			{
				SetFiveTiles();
				fourOrFive = false;
			}
		}
	}

	private void SetFiveTiles()
	{
		fourTiles.SetActive(false);
		fiveTiles.SetActive(true);

		mainCamera.transform.localPosition = new Vector3(.5f, .5f, -10);
		mainCamera.orthographicSize = 5;
	}

	private void SetFourTiles()
	{
		fourTiles.SetActive(true);
		fiveTiles.SetActive(false);

		mainCamera.transform.localPosition = new Vector3(0f, 0f, -10);
		mainCamera.orthographicSize = 4.5f;
	}
}
