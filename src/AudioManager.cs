using System.Collections;
using UnityEngine;

/// <summary>
/// Music (menu and game), one-shot sounds and the rolling ball's sound. A channel switched off is
/// muted, so it keeps its state and comes back when switched on.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public GameFlowManager GFM;
	public AudioSource musicSource;
	public AudioSource soundsSource;
	public AudioSource ballSoundSource;
	public AudioClip[] clips; //0 mode unlocked, 10-12 stars, 19 level start
	public AudioClip menuMusic;
	public AudioClip tileSwipe;
	public AudioClip ballRoll;

	public IEnumerator InitializeSoundsAndMusic()
	{
		StartOrStopMusic(GFM.allSounds && GFM.music);
		StartOrStopSounds(GFM.allSounds && GFM.sounds);
		musicSource.loop = true;
		ballSoundSource.clip = ballRoll;
		ballSoundSource.loop = true;
		EnableMusic();
		yield return null;
	}

	public void EnableMusic() //leaving a level: the menu music
	{
		musicSource.clip = menuMusic;
		musicSource.Play();
	}

	public void DisableMusic() //entering a level
	{
		musicSource.Stop();
	}

	public void StartOrStopMusic(bool on)
	{
		musicSource.mute = !on;
	}

	public void StartOrStopSounds(bool on)
	{
		soundsSource.mute = !on;
		ballSoundSource.mute = !on;
	}

	public void PlayAudioClip(int index)
	{
		soundsSource.PlayOneShot(clips[index]);
	}

	public void PlayTileSwipeSound()
	{
		soundsSource.PlayOneShot(tileSwipe);
	}

	public void StopBallSound()
	{
		ballSoundSource.Stop();
	}
}
