using UnityEngine;

/// <summary>
/// Plays one clip in a loop on the owner's AudioSource, fading in from silence. It is not a
/// component, so its owner calls Update every frame. While music is off it stays silent.
/// </summary>
public class LoopAudioSource
{
	AudioSource source;
	AudioClip clip;
	bool musicOn;

	float fadeSeconds;
	float fadeElapsed;

	/// <summary>
	/// Every LoopAudioSource of an owner shares its one AudioSource, so a new song replaces the
	/// one playing.
	/// </summary>
	public LoopAudioSource(MonoBehaviour owner, AudioClip clip, bool musicOn)
	{
		source = owner.GetComponent<AudioSource>();
		if (source == null)
		{
			source = owner.gameObject.AddComponent<AudioSource>();
		}
		this.clip = clip;
		this.musicOn = musicOn;
	}

	#region Playback

	public void Play(float fadeSeconds)
	{
		this.fadeSeconds = fadeSeconds;
		fadeElapsed = 0;

		source.clip = clip;
		source.loop = true;
		source.volume = fadeSeconds > 0 ? 0 : 1;

		if (musicOn)
		{
			source.Play();
		}
		else
		{
			source.Stop();
		}
	}

	public void Pause()
	{
		source.Pause();
	}

	public void UnPause()
	{
		if (musicOn)
		{
			source.UnPause();
		}
	}

	public void Stop()
	{
		source.Stop();
	}

	/// <summary>
	/// Raises the volume along the fade, from 0 to 1 over the seconds given to Play.
	/// </summary>
	public void Update()
	{
		if (fadeElapsed >= fadeSeconds)
		{
			return;
		}

		fadeElapsed += Time.deltaTime;
		source.volume = Mathf.Lerp(0, 1, fadeElapsed / fadeSeconds);
	}

	#endregion
}
