/*
 * Chooses background music by scene type and plays it through a LoopAudioSource, which Update
 * drives each frame. PlaySong switches tracks only when the song type changes. A settings change
 * either replays the current type or stops playback, and musicActive tracks the music setting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
	public LoopAudioSource audioSource;
	public AudioClip mainTheme;
	public AudioClip secondMusic;
	public AudioClip loneRangerMusic;

	bool musicActive = false;

	SongType currentSongType;

	enum SongType
	{
		None,
		Main,
		Second,
		LoneRanger
	}

	#region Initialization

	/// <summary>
	/// Gameplay and loading scenes map to None, which stops the music. Unlisted scene types also
	/// fall to None.
	/// </summary>
	SongType SongTypeForScene(SceneType type)
	{
		switch (type)
		{
			case SceneType.Loading:
			case SceneType.Gameplay:
            case SceneType.MultiGameplay:
			case SceneType.VersusGameplay:
            case SceneType.LoneRangerGameplay:
            case SceneType.MultiTournamentGameplay:
            case SceneType.RevengeGameplay:
                {
				    return SongType.None;
			    }
			case SceneType.Main:
            case SceneType.Matchmaking:
			case SceneType.VersusGameOver:
			case SceneType.GameOver:
			case SceneType.About:
            case SceneType.MultiGameOver:
            case SceneType.Credits:
            case SceneType.MultiTournament:
                {
				    return SongType.Main;
			    }
            case SceneType.Tutorial:
			case SceneType.Player:
			case SceneType.Upgrade:
			case SceneType.GetPrize:
			    {
				    return SongType.Second;
			    }
			case SceneType.LoneRangerMap:
			case SceneType.LoneRangerGameOver:
			    {
				    return SongType.LoneRanger;
			    }
			default:
				{
					return SongType.None;
				}
		}
	}

	void OnEnable()
	{
		PlayerInfoController.SettingsDidChange += HandleSettingsDidChange;
	}

	void OnDisable()
	{
		PlayerInfoController.SettingsDidChange -= HandleSettingsDidChange;
	}

	/// <summary>
	/// If player info isn't ready, it yields one frame before reading the music setting.
	/// </summary>
	IEnumerator Start()
	{
		if (!PlayerInfoController.Controller.GetIsReady())
		{
			yield return null;
		}

		musicActive = PlayerInfoController.Controller.HasMusic();
	}

	/// <summary>
	/// Does nothing without a source or when the setting hasn't changed. Otherwise it stores the
	/// new value and either replays the current song type or stops the source.
	/// </summary>
	public void HandleSettingsDidChange()
	{
		bool value = PlayerInfoController.Controller.HasMusic();

		if (audioSource == null || musicActive == value)
			return;

		musicActive = value;

		if (PlayerInfoController.Controller.HasMusic())
			PlayCurrentSong();
		else
			audioSource.Stop();
	}

	#endregion

	/// <summary>
	/// Scenes sharing a type keep the music going: moving from Main to Credits maps Main to Main
	/// and returns without restarting.
	/// </summary>
	public void PlaySong(SceneType sceneType)
	{
		SongType songType = SongTypeForScene(sceneType);
		if (currentSongType == songType)
		{
			return;
		}
		currentSongType = songType;

		PlaySongType(songType);
	}

	void PlayCurrentSong()
	{
		PlaySongType(currentSongType);
	}

	/// <summary>
	/// None stops the source and leaves song null, so the method returns before creating anything.
	/// Every other type builds a fresh LoopAudioSource for its clip with the current music flag and
	/// starts it.
	/// </summary>
	void PlaySongType(SongType songType)
	{
		AudioClip song = null;

		switch(songType)
		{
			case SongType.None:
				{
					StopPlaying();
					break;
				}
			case SongType.Main:
				{
					song = mainTheme;
					break;
				}
			case SongType.Second:
				{
					song = secondMusic;
					break;
				}
			case SongType.LoneRanger:
				{
					song = loneRangerMusic;
					break;
				}
		}

		if (song == null)
			return;

		audioSource = new LoopAudioSource(this, song, PlayerInfoController.Controller.HasMusic());
		audioSource.Play(0.6f);
	}

	/// <summary>
	/// Pause and resume act only while music is enabled.
	/// </summary>
	public void PauseSong()
	{
		if (musicActive)
			audioSource.Pause();
	}

	public void ResumeSong()
	{
		if (musicActive)
			audioSource.UnPause();
	}

	void StopPlaying()
	{
		audioSource.Stop();
	}

	void Update()
	{
		if (audioSource == null)
			return;

		audioSource.Update();
	}
}
