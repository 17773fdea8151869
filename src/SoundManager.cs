/*
 * Plays background music through one AudioSource and applies the sound and music settings from
 * DataService. The sound setting drives the global AudioListener volume. The music source ignores
 * listener volume and is muted separately. SwitchMusic records the requested clip, and a coroutine
 * fades the old track out before starting the new one at musicVolume. Enabling the object resumes
 * an interrupted fade, and settings subscriptions are held only while the object is enabled.
 */
using RalmeNex.MySelfieStory2.Settings;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
	#region variables

	public AudioSource musicSource;
	public float musicVolume;

	public float volumeFadeSpeed = 1f;

	#endregion

	#region properties

	public AudioClip CurrentMusic { get; private set; }

	#endregion

	#region methods

	public void SwitchMusic(AudioClip clip)
    {
        // Asking for the clip that is already playing, or already being faded to, does nothing, so
        // the track does not restart.
        if(CurrentMusic != clip)
        {
            StopAllCoroutines();
            CurrentMusic = clip;
            StartCoroutine(SwitchMusicClip());
        }
    }

    private IEnumerator SwitchMusicClip()
    {
        while(true)
        {
            yield return null;
            // Each frame lowers the volume by musicVolume times the unscaled seconds elapsed,
            // divided by volumeFadeSpeed. A full fade therefore takes about volumeFadeSpeed
            // seconds, whatever the time scale. For example, musicVolume 0.8, speed 1 and a 0.1 s
            // frame drop the volume by 0.08. AudioSource clamps volume at 0, which lets the
            // equality test end the loop.
            musicSource.volume -= Time.unscaledDeltaTime / volumeFadeSpeed * musicVolume;
            if(musicSource.volume == 0f)
            {
                musicSource.clip = CurrentMusic;
                musicSource.volume = musicVolume;
                musicSource.Play();
                break;
            }
        }
    }


	private void UpdateState()
	{
		UpdateSoundState(DataService.IsSoundOn);
		UpdateMusicState(DataService.IsMusicOn);
	}

	private void UpdateSoundState(bool isOn)
	{        
		AudioListener.volume = isOn ? 1f : 0f;
	}

	private void UpdateMusicState(bool isOn)
	{
		musicSource.mute = !isOn;
	}

	#endregion

	#region mono methods

	private void Awake()
	{
		CurrentMusic = musicSource.clip;

		musicSource.ignoreListenerVolume = true;

		UpdateState();
	}

	void OnEnable()
	{
		UpdateState();

		DataService.SubscribeForMusic(UpdateMusicState);
		DataService.SubscribeForSound(UpdateSoundState);

		musicSource.Play();
		// Resumes a fade that disabling the object stopped, as the only fade running.
		if (musicSource.clip != CurrentMusic)
		{
			StopAllCoroutines();
			StartCoroutine(SwitchMusicClip());
		}
	}

	void OnDisable()
	{
		DataService.UnsubscribeForMusic(UpdateMusicState);
		DataService.UnsubscribeForSound(UpdateSoundState);

		musicSource.Stop();
	}

	void OnApplicationFocus(bool focusStatus)
	{
		musicSource.mute = !focusStatus;
		// Losing focus mutes the music and pauses all listener audio. Regaining focus re-applies
		// the stored settings, which restores the music mute the user chose.
		AudioListener.pause = !focusStatus;

		if (focusStatus)
		{
			UpdateState();
		}
	}

	#endregion
}
