using System;
using UnityEngine;

/// <summary>
/// Keeps the one pending revenge: the bot the player beat, saved in the profile's revenge section
/// through PlayerInfoController so it outlives a restart. Manager holds the first instance only.
/// </summary>
public class RevengeManager : MonoBehaviour
{
	public static RevengeManager Manager;

	/// <summary>
	/// Milliseconds from a won duel until its revenge shows on the menu, on the same clock as the
	/// gift (PlayerData.Info.timeToGift).
	/// </summary>
	private const long timeToShow = 60L * 60L * 1000L;

	// Loaded by StartRevenge for the revenge duel
	public PlayerBot playerBot;
	public int level;

	// Set by RevengeGameplayController when the revenge duel ends
	public bool playerFinishDuel = false;
	public bool playerWin = false;

	#region Configuration

	void Awake()
	{
		if (Manager == null) {
			Manager = this;
		}
	}

	/// <summary>
	/// Milliseconds since 1970 (UTC).
	/// </summary>
	private static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
	}

	#endregion

	#region Revenge

	/// <summary>
	/// Replaces any pending revenge with this bot, and opens it. It is due timeToShow after now.
	/// </summary>
	public void CreatePlayerRevenge(PlayerBot bot, int level, RevengeMode mode)
	{
		PlayerInfoController info = PlayerInfoController.Controller;
		long now = Now ();

		info.SetRevengePlayerBot (bot);
		info.SetRevengeLevel (level);
		info.SetRevengeMode ((int)mode);
		info.SetRevengeLaunchTime (now);
		info.SetRevengeTimeToShow (now + timeToShow);
		info.SetRevengeOpen (true);

		// A result left over from an earlier revenge must not be shown (and paid) for this one.
		playerFinishDuel = false;
	}

	/// <summary>
	/// Open, due and with its bot. It stays so through the revenge duel until ResetRevenge.
	/// </summary>
	public bool HasRevenge()
	{
		PlayerInfoController info = PlayerInfoController.Controller;

		return info.GetRevengeOpen () && info.GetRevengePlayerBot () != null && Now () >= info.GetRevengeTimeToShow ();
	}

	/// <summary>
	/// True until the player has answered the notifications question once.
	/// </summary>
	public bool ShouldShowRevengeAlert()
	{
		return !PlayerInfoController.Controller.GetRevengeCheck ();
	}

	/// <summary>
	/// Reads the bot and level from the saved profile, as the app may have restarted since the
	/// revenge was created.
	/// </summary>
	public void StartRevenge()
	{
		playerBot = PlayerInfoController.Controller.GetRevengePlayerBot ();
		level = PlayerInfoController.Controller.GetRevengeLevel ();

		playerFinishDuel = false;
		playerWin = false;
	}

	/// <summary>
	/// Closes the revenge at once, so it is neither shown nor paid again. playerFinishDuel is left
	/// for the result panel to clear.
	/// </summary>
	public void ResetRevenge()
	{
		PlayerInfoController.Controller.SetRevengeOpen (false);
	}

	public void ClearPlayerFinishDuel()
	{
		playerFinishDuel = false;
	}

	#endregion
}
