/*
 * Pops a star into view: Awake sets it to zero scale, and ShowStar, on an active object, restarts
 * it from zero and runs Resize, which ends at full size and plays a child particle system.
 */
using UnityEngine;
using System.Collections;

public class CompleteStar : MonoBehaviour
{
    void Awake()
    {
        gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
    }

    public void ShowStar()
    {
        if (gameObject.activeInHierarchy)
            gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        if (gameObject.activeInHierarchy)
            StartCoroutine(Resize());
    }

    IEnumerator Resize()
    {
        while (gameObject.GetComponent<RectTransform>().localScale.x < 0.9)
        {
            // Grows x and y by 5 per second, about 0.083 a frame at 60 fps, so 0.9 is passed in
            // roughly 11 frames before the scale snaps to one.
            gameObject.GetComponent<RectTransform>().localScale += new Vector3(Time.deltaTime * 5, Time.deltaTime * 5);
            yield return new WaitForEndOfFrame();
        }
        gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        gameObject.GetComponentInChildren<ParticleSystem>().Play();
    }
}
