/*
 * Adjusts menu, level-grid and game-field layout for a few portrait aspect ratios. CheckResolution
 * reads the main camera's aspect and runs at most one of three layout coroutines. Any other ratio
 * leaves the scene as it is. The layouts move grids by adding to their positions, so each is meant
 * to run once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionManager : MonoBehaviour 
{
	[Header("Basic stuff")]
	public RectTransform[] titleLogo;
	public RectTransform[] mainMenuButtons;
	public RectTransform mainMenuButtonsParent;

	[Header("Levels stuff")]
	public GridLayoutGroup[] starLevelsStuff;
	public GridLayoutGroup[] classicLevelsStuff;
	public GridLayoutGroup[] movingLevelsStuff;
	public RectTransform[] balls;

	[Header("Game parent")]
	public Transform gameParent;

	public IEnumerator CheckResolution()
	{
		// Width over height, so portrait screens are below 1. 768x1024 gives 0.75 and picks the
		// 240px layout. 640x960 is about 0.667 and picks 320px. 600x960 is 0.625 and picks the
		// 1016 layout. 1080x1920 is 0.5625 and matches none.
		float aspectRatio = Camera.main.aspect;

		//Check for 4:3 aspect ratio
		if (aspectRatio > .73f && aspectRatio < .77f)
		{
			// The nested coroutines make all their changes before their first yield, so the layout
			// is in place as soon as StartCoroutine returns. Only the final frame is deferred.
			yield return StartCoroutine(SetObjectsFor240px());
		}
		else if (aspectRatio > .64f && aspectRatio < .68f)
		{
			yield return StartCoroutine(SetObjectsFor320px());
		}
		else if (aspectRatio > .6f && aspectRatio < .64f)
		{
			// The bounds are strict, so a ratio of exactly 0.64 falls in neither neighbouring
			// range.
			yield return StartCoroutine(SetObjectFor1016());
		}

		yield return null;
	}

	IEnumerator SetObjectFor1016()
	{
		//Star levels
		for (int i = 0; i < starLevelsStuff.Length; i++)
		{
			// Scales each level grid to 95% and lifts it 50 units. The += lifts it again on every
			// further run.
			starLevelsStuff[i].transform.localScale = Vector3.one * 0.95f;
			starLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		//Classic levels
		for (int i = 0; i < classicLevelsStuff.Length; i++)
		{
			classicLevelsStuff[i].transform.localScale = Vector3.one * 0.95f;
			classicLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		//Moving levels
		for (int i = 0; i < movingLevelsStuff.Length; i++)
		{
			movingLevelsStuff[i].transform.localScale = Vector3.one * 0.95f;
			movingLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		yield return null;
	}

	IEnumerator SetObjectsFor320px()
	{
		// Indices 0 to 2 are used directly, so titleLogo, mainMenuButtons and balls each need at
		// least three entries.
		titleLogo[0].anchoredPosition = new Vector2(0f, -65f);
		titleLogo[1].anchoredPosition = new Vector2(0f, -65f);
		titleLogo[2].anchoredPosition = new Vector2(0f, -65f);

		mainMenuButtons[0].anchoredPosition = new Vector2(0f, 310f);
		mainMenuButtons[1].anchoredPosition = new Vector2(0f, 15f);
		mainMenuButtons[2].anchoredPosition = new Vector2(0f, -280f);

		//Star levels
		for (int i = 0; i < starLevelsStuff.Length; i++)
		{
			starLevelsStuff[i].spacing = new Vector2(20f, 20f);
			starLevelsStuff[i].padding.top = 160;
			starLevelsStuff[i].transform.localScale = Vector3.one * 0.95f;
			starLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		//Classic levels
		for (int i = 0; i < classicLevelsStuff.Length; i++)
		{
			classicLevelsStuff[i].spacing = new Vector2(20f, 20f);
			classicLevelsStuff[i].padding.top = 160;
			classicLevelsStuff[i].transform.localScale = Vector3.one * 0.95f;
			classicLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		//Moving levels
		for (int i = 0; i < movingLevelsStuff.Length; i++)
		{
			movingLevelsStuff[i].spacing = new Vector2(20f, 20f);
			movingLevelsStuff[i].padding.top = 160;
			movingLevelsStuff[i].transform.localScale = Vector3.one * 0.95f;
			movingLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		// Vector3.up * 285 converts to the anchored position (0, 285).
		balls[0].anchoredPosition = Vector3.up * 285;
		balls[1].anchoredPosition = Vector3.up * 285;
		balls[2].anchoredPosition = Vector3.up * 285;

		//Game field
		gameParent.position = new Vector3(0f, -.3f, 0f);
		// Together with the world-space drop above, this shrinks the board to 95%.
		gameParent.localScale = new Vector3(.95f, .95f);

		yield return null;
	}

	IEnumerator SetObjectsFor240px()
	{
		// Fixed count of three, matching the explicit indices used in the 320px layout.
		for (int i = 0; i < 3; i++)
		{
			titleLogo[i].anchoredPosition = new Vector2(0f, -5f);
			titleLogo[i].localScale = new Vector3(.9f, .9f, 1f);
		}

		// Only this layout shrinks the whole button group to 90% and lowers it 140 before placing
		// the buttons inside it.
		mainMenuButtonsParent.localScale = new Vector3(.9f, .9f, 1f);
		mainMenuButtonsParent.anchoredPosition = new Vector2(0f, -140f);
		mainMenuButtons[0].anchoredPosition = new Vector2(0f, 310f);
		mainMenuButtons[1].anchoredPosition = new Vector2(0f, 15f);
		mainMenuButtons[2].anchoredPosition = new Vector2(0f, -280f);

		//Star levels
		for (int i = 0; i < starLevelsStuff.Length; i++)
		{
			starLevelsStuff[i].spacing = new Vector2(30f, 30f);
			starLevelsStuff[i].padding.top = 135;
			// The smallest grid scale of the three layouts, 75%, paired with wider spacing of 30
			// and a top padding of 135.
			starLevelsStuff[i].transform.localScale = Vector3.one * 0.75f;
			starLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		//Classic levels
		for (int i = 0; i < classicLevelsStuff.Length; i++)
		{
			classicLevelsStuff[i].spacing = new Vector2(30f, 30f);
			classicLevelsStuff[i].padding.top = 135;
			classicLevelsStuff[i].transform.localScale = Vector3.one * 0.75f;
			classicLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		//Moving levels
		for (int i = 0; i < movingLevelsStuff.Length; i++)
		{
			movingLevelsStuff[i].spacing = new Vector2(30f, 30f);
			movingLevelsStuff[i].padding.top = 135;
			movingLevelsStuff[i].transform.localScale = Vector3.one * 0.75f;
			movingLevelsStuff[i].transform.localPosition += Vector3.up * 50;
		}

		balls[0].anchoredPosition = Vector3.up * 275;
		balls[1].anchoredPosition = Vector3.up * 275;
		balls[2].anchoredPosition = Vector3.up * 275;

		//Game field
		gameParent.position = new Vector3(0f, -.35f, 0f);
		// Board at 85%, lowered further than in the 320px layout.
		gameParent.localScale = new Vector3(.85f, .85f);

		yield return null;
	}

}
