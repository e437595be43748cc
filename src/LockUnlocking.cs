using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LockUnlocking : MonoBehaviour
{
    public Text lockText;
    public Image lockImage, lockImage2;
    public Image playImage;
    public ParticleSystem particles;

    /// <summary>
    /// Fades the lock out and the play icon in for as long as the particles play, then hides this
    /// lock overlay.
    /// </summary>
    public IEnumerator UnlockMe()
    {
        //start jam of particles
        particles.Play();
        //make play image appear
        playImage.color = new Color(1, 1, 1, 0);
        playImage.gameObject.SetActive(true);
        //while it last fade out lock image and make play image visible
        while (particles.isPlaying)
        {
            // Alpha changes by about 0.67 per second, so a full fade takes 1.5 seconds if the
            // particles last that long.
            lockImage.color = new Color(1, 1, 1, lockImage.color.a - Time.deltaTime / 1.5f);
            lockImage2.color = new Color(1, 1, 1, lockImage2.color.a - Time.deltaTime / 1.5f);
            playImage.color = new Color(1, 1, 1, playImage.color.a + Time.deltaTime / 1.5f);
            lockText.color = new Color(1, 1, 1, lockText.color.a - Time.deltaTime / 1.5f);
            yield return null;
        }
        //after last disable
        playImage.color = Color.white;
        gameObject.SetActive(false);
        yield return null;
    }
}
