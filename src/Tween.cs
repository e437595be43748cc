/*
 * Static coroutine helpers that animate a Transform, a RectTransform or a UI colour; each one has
 * to be started with StartCoroutine on some MonoBehaviour and steps once per frame after
 * WaitForEndOfFrame. The helpers that take a time argument count unscaled time, so they keep
 * running at timeScale 0, and finish by setting the target value or restoring the old one. The
 * overshoot and bounce helpers add a fixed step per frame, the bounces run until the transform's
 * object is inactive in the hierarchy, and AbsRange is a plain random helper.
 */
using UnityEngine;
using System.Collections;

public class Tween : MonoBehaviour {

	//this is all fucked up
	public static IEnumerator MoveToLocalPositionFuckedUp (Transform tr, Vector3 newPosition, float time) 
	{
		// Each frame lerps from the current position rather than the start, with t = elapsed /
		// time rising toward 1, so most of the distance is covered early and the last line snaps
		// to the target.
		if(tr == null) yield break;
		float elapsedTime = 0;
		
		while (elapsedTime < time) 
		{
			tr.localPosition = Vector3.Lerp(tr.localPosition, newPosition, elapsedTime / time);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.localPosition = newPosition;
	}

	public static IEnumerator MoveToAnchoredPosition (RectTransform tr, Vector3 newPosition, float time) 
	{
		if(tr == null) yield break;
		float elapsedTime = 0;
		
		while (elapsedTime < time) 
		{
			// Same eased approach as the local-position helper; the z of the Vector3 target is
			// dropped when it is assigned to the Vector2 anchoredPosition.
			tr.anchoredPosition = Vector3.Lerp(tr.anchoredPosition, newPosition, elapsedTime / time);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.anchoredPosition = newPosition;
	}

	public static IEnumerator MoveToLocalPositionLinear (Transform tr, Vector3 newPosition, float time) {
		if(tr == null) yield break;
		float elapsedTime = 0;
		Vector3 oldPosition = tr.localPosition;
		
		while (elapsedTime < time)
		{
			// The start is kept in oldPosition, so progress is linear: with time 0.5 the transform
			// is halfway after 0.25 seconds of unscaled time.
			tr.localPosition = Vector3.Lerp(oldPosition, newPosition, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.localPosition = newPosition;
	}


	public static IEnumerator MoveToLocalPositionWithOvershoot (Transform tr, Vector3 newPosition, float speed, float sizeOfOvershoot = 0.25f)
	{
		if(tr == null) yield break;

		Vector3 direction = (newPosition - tr.localPosition);
		// If the target equals the start, this normalizes to a zero vector and the overshoot adds
		// no offset.
		direction.Normalize();

		
		// step is a distance per frame, speed times fixedDeltaTime, and is not scaled by the real
		// frame time; with speed 10 and a 0.02 fixed step it moves 0.2 units each frame.
		float step = speed * Time.fixedDeltaTime;
		float time = 0;
		
		while (Vector3.Distance(tr.localPosition, newPosition) > 0.1f) 
		{
			tr.localPosition = Vector3.MoveTowards(tr.localPosition, newPosition, step);
			yield return new WaitForEndOfFrame();
		}
		
		tr.localPosition = newPosition;

		// The overshoot lasts while time < step / 4: with step 0.2 that limit is 0.05, so frames
		// at time 0, 0.02 and 0.04 push past the target by 0, about 0.95 and about 0.59 times
		// sizeOfOvershoot along the travel direction.
		while(time < step / 4) 
		{
			tr.localPosition = newPosition + direction * Mathf.Sin(Mathf.PI * (time / (step / 4))) * sizeOfOvershoot;
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.localPosition = newPosition;
	}

	public static IEnumerator RotateToLocalRotation(Transform tr, Vector3 newRotation, float time) 
	{
		if(tr == null) yield break;
		
		float elapsedTime = 0;
		
		Quaternion old = tr.localRotation;
		
		while (elapsedTime < time) 
		{
			// Lerps between the stored start and the Euler target, so t, and with it the rotation,
			// advances evenly.
			tr.localRotation = Quaternion.Lerp(old, Quaternion.Euler(newRotation), elapsedTime / time);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.localRotation = Quaternion.Euler(newRotation);
	}

	public static IEnumerator RotateToLocalRotation(Transform tr, Quaternion newRotation, float time) 
	{
		if(tr == null) yield break;
		
		float elapsedTime = 0;
		
		Quaternion old = tr.localRotation;
		
		while (elapsedTime < time) 
		{
			// Same as the Euler overload, but the target quaternion is used directly.
			tr.localRotation = Quaternion.Lerp(old, newRotation, elapsedTime / time);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.localRotation = newRotation;
	}

	public static IEnumerator ScaleToLocalScale (Transform tr, Vector3 newScale, float time) 
	{
		if(tr == null) yield break;
		float elapsedTime = 0;
		
		while (elapsedTime < time) 
		{
			// Like the first position helper, each frame lerps from the current scale, so the
			// change eases out before the final snap.
			tr.localScale = Vector3.Lerp(tr.localScale, newScale, elapsedTime / time);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		tr.localScale = newScale;
	}

	public static IEnumerator ScaleToLocalScaleWithOvershoot (Transform tr, Vector3 newScale, float speed, float sizeOfOverShoot = 0.25f)
	{
		if(tr == null) yield break;

		float step = speed * Time.fixedDeltaTime;

		float time = 0;
		
		Vector3 direction = (newScale - tr.localScale);
		direction.Normalize();

		// Moves step units of scale per frame until it is within 0.1 of the target, then the sine
		// loop below bulges past it along the direction of the scale change.
		while (Vector3.Distance(tr.localScale, newScale) > 0.1) 
		{
			tr.localScale = Vector3.MoveTowards(tr.localScale, newScale, step);
			yield return new WaitForEndOfFrame();
		}

		while(time < step / 4) 
		{
			tr.localScale = newScale + direction * Mathf.Sin(Mathf.PI * (time / (step / 4))) * sizeOfOverShoot;
			// Here the overshoot is timed by unscaled time, so it ends while the game is paused.
			time += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}

		tr.localScale = newScale;
	}

	public static IEnumerator BouncePositionUpwards(Transform tr, float distance, float speed) {

		if (tr == null) yield break;

		Vector3 defaultPosition = tr.localPosition;

		float time = 0;
		
		while(tr.gameObject.activeInHierarchy)
		{
			// The offset is distance * sin(pi * time * speed), with time growing by fixedDeltaTime
			// each frame; with speed 1 the peak comes at time 0.5 and one up-and-down cycle takes
			// time 2.
			tr.localPosition = defaultPosition + Vector3.up * distance * Mathf.Sin(Mathf.PI * (time * speed));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame();
		}

	}

	public static IEnumerator BouncePositionSideways(Transform tr, float distance, float speed) {
		
		if(tr == null) yield break;
		
		Vector3 defaultPosition = tr.localPosition;
		
		float time = 0;
		
		while(tr.gameObject.activeInHierarchy)
		{
			// Same wave as the upward bounce, along local x.
			tr.localPosition = defaultPosition + Vector3.right * distance * Mathf.Sin(Mathf.PI * (time * speed));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		
	}

	public static IEnumerator BounceLocalScale(Transform tr, float maxChange, float speed) {
		
		if(tr == null) yield break;
		
		Vector3 defaultScale = tr.localScale;
		
		float time = 0;
		
		while(tr.gameObject.activeInHierarchy)
		{
			// Adds the same sine offset to x, y and z of the starting scale.
			tr.localScale = defaultScale + Vector3.one * maxChange * Mathf.Sin(Mathf.PI * (time * speed));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		
	}

	public static IEnumerator BounceRotation2D(Transform tr, float maxChange, float speed) {
		
		if(tr == null) yield break;
		
		Vector3 defaultRotation = tr.localRotation.eulerAngles;
		
		float time = 0;
		
		while(tr.gameObject.activeInHierarchy)
		{
			// Swings the z angle up to maxChange degrees either side of the starting rotation.
			tr.localRotation = Quaternion.Euler(defaultRotation + Vector3.forward * maxChange * Mathf.Sin(Mathf.PI * (time * speed)));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		
	}

	public static IEnumerator ConstatRotation2D(Transform tr, float speedAndDirection) {
		
		if(tr == null) yield break;
		
		while(tr.gameObject.activeInHierarchy)
		{
			// Turns speedAndDirection degrees per second about z using scaled deltaTime, so it
			// halts at timeScale 0; a negative value turns the other way.
			tr.Rotate(Vector3.forward * Time.deltaTime * speedAndDirection);
			yield return new WaitForEndOfFrame();
		}
		
	}

	public static float AbsRange(float min, float max) {
		// Gives a magnitude from Random.Range with a random sign: (2, 5) may return 3.1 or -3.1.
		float value = Random.Range(min, max);
		return Random.value < 0.5f ? value : -value;
	}

	public static IEnumerator SimpleShake(Transform tr, float shakeAmount, float time) {
		
		float elapsedTime = 0;
		
		Vector3 oldPosition = tr.localPosition;
		
		// Each frame picks a new random x-y offset inside a circle of radius shakeAmount, for time
		// seconds of unscaled time.
		while (elapsedTime < time)
		{
			// The offset is around the old position, which is restored afterwards.
			tr.localPosition = oldPosition + (Vector3)(Random.insideUnitCircle * shakeAmount);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}

		tr.localPosition = oldPosition;
		
	}

	public static IEnumerator ColorLerp (UnityEngine.UI.Image componentWithColor, Color oldColor, Color newColor, float time)
	{
		float elapsedTime = 0;
		
		while (elapsedTime < time) 
		{
			// Fades at an even rate from the oldColor argument, not from the component's current
			// colour.
			componentWithColor.color = Color.Lerp(oldColor, newColor, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		componentWithColor.color = newColor;
		// After the final colour is set, the coroutine waits one more frame before it finishes.
		yield return null;
	}

	public static IEnumerator ColorLerp (UnityEngine.UI.Text componentWithColor, Color oldColor, Color newColor, float time)
	{
		float elapsedTime = 0;
		
		while (elapsedTime < time) 
		{
			// Same fade as the Image overload, applied to a Text component.
			componentWithColor.color = Color.Lerp(oldColor, newColor, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		componentWithColor.color = newColor;
		yield return null;
	}
}
