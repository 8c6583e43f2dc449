using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.Events;

using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Database;

/// <summary>
/// Keeper of the player's saved profile (PlayerData). It loads the profile in Awake, answers the
/// getters, and saves the whole profile to the prefs after each change, each field under its
/// PlayerData.Keys text key. Controller holds the first instance only.
/// </summary>
public class PlayerInfoController : MonoBehaviour
{
	public static PlayerInfoController Controller;

	/// <summary>
	/// Raised after a Save*Active call has stored the new setting.
	/// </summary>
	public static event UnityAction SettingsDidChange;

	private const string UsersLocation = "users";

	private PlayerData playerData;
	private bool isReady = false;

	#region Initialization

	void Awake()
	{
		if (Controller == null)
		{
			Controller = this;
		}

		LoadPlayerData();
	}

	/// <summary>
	/// True once the profile is loaded; GameController waits for it before the first scene.
	/// </summary>
	public bool GetIsReady()
	{
		return isReady;
	}

	#endregion

	#region Storage

	/// <summary>
	/// With nothing stored yet (no firstTime key) the profile is a default one. A stored one is
	/// built from its keys; a key missing from it keeps the default value.
	/// </summary>
	private void LoadPlayerData()
	{
		PlayerData defaults = new PlayerData();

		if (!PlayerPrefs.HasKey(PlayerData.Keys.Info.firstTime))
		{
			playerData = defaults;
			isReady = true;
			return;
		}

		PlayerData.Info info = defaults.info;
		PlayerData.SixPistols tour = defaults.sixPistols;
		PlayerData.Revenge revenge = defaults.revenge;
		PlayerData.Settings settings = defaults.settings;

		playerData = new PlayerData(
			PlayerPrefs.GetString(PlayerData.Keys.Info.userAuthId, (string)info.userAuthId),
			PlayerPrefs.GetString(PlayerData.Keys.Info.userId, (string)info.userId),
			PlayerPrefs.GetString(PlayerData.Keys.Info.name, (string)info.name),
			LoadBool(PlayerData.Keys.Info.firstTime, (bool)info.firstTime),
			LoadLong(PlayerData.Keys.Info.giftLastTime, (long)info.giftLastTime),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.numWins, (int)info.numWins),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.deaths, (int)info.deaths),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.bestScore, (int)info.bestScore),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.coins, (int)info.coins),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.currentCharacter, (int)info.currentCharacter),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.currentItem, (int)info.currentItem),
			PlayerPrefs.GetInt(PlayerData.Keys.Info.currentExtra, (int)info.currentExtra),
			PlayerPrefs.GetString(PlayerData.Keys.Info.playerBotKey, info.playerBotKey),
			PlayerPrefs.GetInt(PlayerData.Keys.SixPistols.tournamentLevel, (int)tour.tournamentLevel),
			LoadPlayerBots(PlayerData.Keys.SixPistols.tournamentPlayers),
			PlayerPrefs.GetInt(PlayerData.Keys.SixPistols.tournamentDeaths, (int)tour.tournamentDeaths),
			LoadBool(PlayerData.Keys.SixPistols.tournamentUseContinue, (bool)tour.tournamentUseContinue),
			LoadBool(PlayerData.Keys.SixPistols.firstTimeTour, (bool)tour.firstTimeTour),
			LoadBool(PlayerData.Keys.SixPistols.tournamentOpen, (bool)tour.tournamentOpen),
			PlayerData.LoneRanger.LoneRangerLevels(PlayerPrefs.GetString(PlayerData.Keys.LoneRanger.loneRangerLevels, string.Empty)),
			PlayerPrefs.GetInt(PlayerData.Keys.LoneRanger.loneRangerLevel, 0),
			PlayerPrefs.GetInt(PlayerData.Keys.LoneRanger.loneRangerDeaths, 0),
			LoadBool(PlayerData.Keys.Revenge.revengeOpen, (bool)revenge.revengeOpen),
			LoadPlayerBots(PlayerData.Keys.Revenge.revengePlayerBot),
			PlayerPrefs.GetInt(PlayerData.Keys.Revenge.revengeLevel, (int)revenge.revengeLevel),
			LoadLong(PlayerData.Keys.Revenge.revengeLaunchTime, (long)revenge.revengeLaunchTime),
			LoadLong(PlayerData.Keys.Revenge.revengeTimeToShow, (long)revenge.revengeTimeToShow),
			LoadBool(PlayerData.Keys.Revenge.revengeCheck, (bool)revenge.revengeCheck),
			PlayerPrefs.GetInt(PlayerData.Keys.Revenge.revengeMode, (int)revenge.revengeMode),
			LoadCharacters(info.characters),
			LoadBool(PlayerData.Keys.Settings.sfx, (bool)settings.sfx),
			LoadBool(PlayerData.Keys.Settings.music, (bool)settings.music),
			LoadBool(PlayerData.Keys.Settings.vibration, (bool)settings.vibration),
			LoadBool(PlayerData.Keys.Settings.notifications, (bool)settings.notifications),
			LoadBool(PlayerData.Keys.InAppPurchases.removeAds, (bool)defaults.inAppPurchases.removeAds)
		);

		isReady = true;
	}

	private static bool LoadBool(string key, bool value)
	{
		return PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
	}

	/// <summary>
	/// Longs are kept as text, as the prefs hold only ints, floats and strings.
	/// </summary>
	private static long LoadLong(string key, long value)
	{
		long result;
		return long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : value;
	}

	private static List<PlayerBot> LoadPlayerBots(string key)
	{
		string json = PlayerPrefs.GetString(key, string.Empty);
		if (json.Length == 0)
		{
			return new List<PlayerBot>();
		}

		PlayerData.ListPlayerBot list = JsonUtility.FromJson<PlayerData.ListPlayerBot>(json);
		return (list != null && list.Items != null) ? list.Items : new List<PlayerBot>();
	}

	private static List<PlayerData.CharacterInfo> LoadCharacters(List<PlayerData.CharacterInfo> defaultCharacters)
	{
		string json = PlayerPrefs.GetString(PlayerData.Keys.Info.characters, string.Empty);
		return json.Length > 0 ? JsonUtility.FromJson<PlayerData.ListCharacterInfo>(json).Items : defaultCharacters;
	}

	private static string PlayerBotsJson(List<PlayerBot> playerBots)
	{
		PlayerData.ListPlayerBot list = new PlayerData.ListPlayerBot();
		list.Items = playerBots ?? new List<PlayerBot>();
		return JsonUtility.ToJson(list);
	}

	/// <summary>
	/// The profile as one value per PlayerData.Keys key: numbers and flags as they are, the lists
	/// as text (the JSON wrappers and the solo levels string). It is what the prefs and the cloud
	/// keep.
	/// </summary>
	private Dictionary<string, object> ProfileValues()
	{
		PlayerData.Info info = playerData.info;
		PlayerData.LoneRanger solo = playerData.loneRanger;
		PlayerData.SixPistols tour = playerData.sixPistols;
		PlayerData.Revenge revenge = playerData.revenge;
		PlayerData.Settings settings = playerData.settings;

		PlayerData.ListCharacterInfo characters = new PlayerData.ListCharacterInfo();
		characters.Items = info.characters;

		// The revenge section keeps one bot; it is stored as a list of none or one.
		List<PlayerBot> revengeBots = new List<PlayerBot>();
		if (revenge.revengePlayerBot != null)
		{
			revengeBots.Add(revenge.revengePlayerBot);
		}

		return new Dictionary<string, object>
		{
			{ PlayerData.Keys.Info.userAuthId, (string)info.userAuthId },
			{ PlayerData.Keys.Info.userId, (string)info.userId },
			{ PlayerData.Keys.Info.name, (string)info.name },
			{ PlayerData.Keys.Info.firstTime, (bool)info.firstTime },
			{ PlayerData.Keys.Info.giftLastTime, (long)info.giftLastTime },
			{ PlayerData.Keys.Info.numWins, (int)info.numWins },
			{ PlayerData.Keys.Info.deaths, (int)info.deaths },
			{ PlayerData.Keys.Info.bestScore, (int)info.bestScore },
			{ PlayerData.Keys.Info.coins, (int)info.coins },
			{ PlayerData.Keys.Info.currentCharacter, (int)info.currentCharacter },
			{ PlayerData.Keys.Info.currentItem, (int)info.currentItem },
			{ PlayerData.Keys.Info.currentExtra, (int)info.currentExtra },
			{ PlayerData.Keys.Info.characters, JsonUtility.ToJson(characters) },
			{ PlayerData.Keys.Info.playerBotKey, info.playerBotKey ?? string.Empty },
			{ PlayerData.Keys.LoneRanger.loneRangerLevels, PlayerData.LoneRanger.LoneRangerLevelsString(solo.loneRangerLevels) },
			{ PlayerData.Keys.LoneRanger.loneRangerLevel, (int)solo.loneRangerLevel },
			{ PlayerData.Keys.LoneRanger.loneRangerDeaths, (int)solo.loneRangerDeaths },
			{ PlayerData.Keys.SixPistols.tournamentLevel, (int)tour.tournamentLevel },
			{ PlayerData.Keys.SixPistols.tournamentPlayers, PlayerBotsJson(tour.tournamentPlayers) },
			{ PlayerData.Keys.SixPistols.tournamentDeaths, (int)tour.tournamentDeaths },
			{ PlayerData.Keys.SixPistols.tournamentUseContinue, (bool)tour.tournamentUseContinue },
			{ PlayerData.Keys.SixPistols.tournamentOpen, (bool)tour.tournamentOpen },
			{ PlayerData.Keys.SixPistols.firstTimeTour, (bool)tour.firstTimeTour },
			{ PlayerData.Keys.Revenge.revengeOpen, (bool)revenge.revengeOpen },
			{ PlayerData.Keys.Revenge.revengePlayerBot, PlayerBotsJson(revengeBots) },
			{ PlayerData.Keys.Revenge.revengeLevel, (int)revenge.revengeLevel },
			{ PlayerData.Keys.Revenge.revengeLaunchTime, (long)revenge.revengeLaunchTime },
			{ PlayerData.Keys.Revenge.revengeTimeToShow, (long)revenge.revengeTimeToShow },
			{ PlayerData.Keys.Revenge.revengeCheck, (bool)revenge.revengeCheck },
			{ PlayerData.Keys.Revenge.revengeMode, (int)revenge.revengeMode },
			{ PlayerData.Keys.Settings.sfx, (bool)settings.sfx },
			{ PlayerData.Keys.Settings.music, (bool)settings.music },
			{ PlayerData.Keys.Settings.vibration, (bool)settings.vibration },
			{ PlayerData.Keys.Settings.notifications, (bool)settings.notifications },
			{ PlayerData.Keys.InAppPurchases.removeAds, (bool)playerData.inAppPurchases.removeAds },
		};
	}

	/// <summary>
	/// Writes every field and flushes the prefs, so a change outlives the next start. Flags are
	/// stored as 0/1 ints, longs as text.
	/// </summary>
	private void SavePlayerData()
	{
		foreach (KeyValuePair<string, object> pair in ProfileValues())
		{
			if (pair.Value is bool)
			{
				PlayerPrefs.SetInt(pair.Key, (bool)pair.Value ? 1 : 0);
			}
			else if (pair.Value is int)
			{
				PlayerPrefs.SetInt(pair.Key, (int)pair.Value);
			}
			else
			{
				PlayerPrefs.SetString(pair.Key, Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
		}

		PlayerPrefs.Save();
	}

	#endregion

	#region Cloud

	/// <summary>
	/// Stores the profile under "users/&lt;auth id&gt;" in the database and reports the result on
	/// the main thread through GameController.UserSyncDidSyncCloudData. With no auth id (not signed
	/// in yet) it reports false.
	/// </summary>
	public void StartCloudSync()
	{
		string userAuthId = GetUserAuthId();
		if (string.IsNullOrEmpty(userAuthId))
		{
			UnityThread.executeInUpdate(() => GameController.UserSyncDidSyncCloudData(false));
			return;
		}

		DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference.Child(UsersLocation).Child(userAuthId);
		reference.SetValueAsync(ProfileValues()).ContinueWith(task => {
			bool success = !task.IsFaulted && !task.IsCanceled;
			// Firebase continuations run off the main thread.
			UnityThread.executeInUpdate(() => GameController.UserSyncDidSyncCloudData(success));
		});
	}

	#endregion

	#region Player

	public bool IsFirstTime()
	{
		return (bool)playerData.info.firstTime;
	}

	public void RemoveFirstTime()
	{
		playerData.info.firstTime = (ObscuredBool)false;
		SavePlayerData();
	}

	public void ResetFirstTime()
	{
		playerData.info.firstTime = (ObscuredBool)true;
		SavePlayerData();
	}

	/// <summary>
	/// Keeps the game-services alias as the name and its id as the user id.
	/// </summary>
	public void SaveNameAndId(string name, string userId)
	{
		playerData.info.name = (ObscuredString)name;
		playerData.info.userId = (ObscuredString)userId;
		SavePlayerData();
	}

	public string GetUserAuthId()
	{
		return (string)playerData.info.userAuthId;
	}

	public void SetUserAuthId(string userAuthId)
	{
		playerData.info.userAuthId = (ObscuredString)userAuthId;
		SavePlayerData();
	}

	/// <summary>
	/// A new PlayerInfo on each call, so the duels can write match data into it.
	/// </summary>
	public PlayerInfo GetPlayerInfo()
	{
		PlayerData.Info info = playerData.info;
		return new PlayerInfo((string)info.name, (string)info.userId, (int)info.currentCharacter, (int)info.currentItem, (int)info.currentExtra, (int)info.numWins, (int)info.deaths, (int)info.coins);
	}

	public int GetCoins()
	{
		return (int)playerData.info.coins;
	}

	public void AddCoins(int coins)
	{
		playerData.info.coins = (ObscuredInt)(GetCoins() + coins);
		SavePlayerData();
	}

	public void RemoveCoins(int coins)
	{
		playerData.info.coins = (ObscuredInt)(GetCoins() - coins);
		SavePlayerData();
	}

	public int GetBestScore()
	{
		return (int)playerData.info.bestScore;
	}

	public void SetBestScore(int score)
	{
		playerData.info.bestScore = (ObscuredInt)score;
		SavePlayerData();
	}

	public void AddDeath()
	{
		playerData.info.deaths = (ObscuredInt)((int)playerData.info.deaths + 1);
		SavePlayerData();
	}

	/// <summary>
	/// Raises the current character's level score, the one that unlocks its items.
	/// </summary>
	public void AddScore(int score)
	{
		playerData.info.characters[GetCurrentCharacter()].level += score;
		SavePlayerData();
	}

	public int GetLevelScore()
	{
		return GetLevelScore(GetCurrentCharacter());
	}

	/// <summary>
	/// The level score is kept in one place: the level field of the character's CharacterInfo.
	/// </summary>
	public int GetLevelScore(int character)
	{
		return playerData.info.characters[character].level;
	}

	#endregion

	#region Characters

	public int GetTotalCharacters()
	{
		return playerData.info.characters.Count;
	}

	public int GetTotalUnlockedCharacters()
	{
		return GetUnlockedCharacters().Count;
	}

	public List<int> GetUnlockedCharacters()
	{
		return CharacterIndexes(true);
	}

	/// <summary>
	/// Together with GetUnlockedCharacters it covers every character once, so its count is the
	/// total minus the unlocked ones.
	/// </summary>
	public List<int> GetLockedCharacters()
	{
		return CharacterIndexes(false);
	}

	private List<int> CharacterIndexes(bool unlocked)
	{
		List<int> indexes = new List<int>();
		for (int i = 0; i < playerData.info.characters.Count; i++)
		{
			if (playerData.info.characters[i].unlocked == unlocked)
			{
				indexes.Add(i);
			}
		}
		return indexes;
	}

	public bool IsCharacterUnlocked(int index)
	{
		return playerData.info.characters[index].unlocked;
	}

	public void UnlockCharacter(int index)
	{
		playerData.info.characters[index].unlocked = true;
		SavePlayerData();
	}

	/// <summary>
	/// The live list, not a copy.
	/// </summary>
	public List<PlayerData.CharacterInfo> GetCharacters()
	{
		return playerData.info.characters;
	}

	public string GetCharacterName(int index)
	{
		return PlayerData.Info.nameCharacters[index];
	}

	/// <summary>
	/// The price table is empty (store prices come from the billing products), so this is empty
	/// for a character without an entry.
	/// </summary>
	public string GetCharacterFormatPrice(int index)
	{
		List<string> prices = PlayerData.Info.priceCharacters;
		return index < prices.Count ? prices[index] : string.Empty;
	}

	public Color GetCharacterBaseColor(int index)
	{
		return ColorFromHex(PlayerData.Info.primaryColorCharacters[index]);
	}

	public Color GetCharacterSecondColor(int index)
	{
		return ColorFromHex(PlayerData.Info.secondColorCharacters[index]);
	}

	public Color GetCharacterTextColor(int index)
	{
		return ColorFromHex(PlayerData.Info.textColorCharacters[index]);
	}

	private static Color ColorFromHex(string hex)
	{
		Color color;
		return ColorUtility.TryParseHtmlString(hex, out color) ? color : Color.white;
	}

	public int GetCurrentCharacter()
	{
		return (int)playerData.info.currentCharacter;
	}

	public int GetCurrentItem()
	{
		return (int)playerData.info.currentItem;
	}

	public int GetCurrentExtra()
	{
		return (int)playerData.info.currentExtra;
	}

	/// <summary>
	/// Saves the choice, then tells the listeners of GameController.UserDidSelectCharacter.
	/// </summary>
	public void SelectCharacter(int index, int item, int extra)
	{
		playerData.info.currentCharacter = (ObscuredInt)index;
		playerData.info.currentItem = (ObscuredInt)item;
		playerData.info.currentExtra = (ObscuredInt)extra;
		SavePlayerData();

		GameController.Controller.UserChangeCharacter(index, item, extra);
	}

	public void SelectItem(int index, int item)
	{
		SelectCharacter(index, item, GetCurrentExtra());
	}

	public void SelectExtra(int index, int extra)
	{
		SelectCharacter(index, GetCurrentItem(), extra);
	}

	#endregion

	#region Settings

	public bool HasMusic()
	{
		return (bool)playerData.settings.music;
	}

	public bool HasSFX()
	{
		return (bool)playerData.settings.sfx;
	}

	public bool HasVibration()
	{
		return (bool)playerData.settings.vibration;
	}

	public bool HasNotifications()
	{
		return (bool)playerData.settings.notifications;
	}

	public void SaveMusicActive(bool active)
	{
		playerData.settings.music = (ObscuredBool)active;
		SaveSettings();
	}

	public void SaveSoundFXActive(bool active)
	{
		playerData.settings.sfx = (ObscuredBool)active;
		SaveSettings();
	}

	public void SaveVibrationActive(bool active)
	{
		playerData.settings.vibration = (ObscuredBool)active;
		SaveSettings();
	}

	public void SaveNotificationsActive(bool active)
	{
		playerData.settings.notifications = (ObscuredBool)active;
		SaveSettings();
	}

	private void SaveSettings()
	{
		SavePlayerData();

		if (SettingsDidChange != null)
		{
			SettingsDidChange();
		}
	}

	public bool HasRemoveAds()
	{
		return (bool)playerData.inAppPurchases.removeAds;
	}

	public void UserRemoveAds()
	{
		playerData.inAppPurchases.removeAds = (ObscuredBool)true;
		SavePlayerData();
	}

	#endregion

	#region Gift

	private static long NowMilliseconds()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	/// <summary>
	/// Stamps now, in milliseconds since 1970 like timeToGift.
	/// </summary>
	public void SetGiftLastTime()
	{
		playerData.info.giftLastTime = (ObscuredLong)NowMilliseconds();
		SavePlayerData();
	}

	/// <summary>
	/// Whole seconds left until giftLastTime + timeToGift (8 hours), rounded up, so it is 0 or
	/// less only once the time has fully passed.
	/// </summary>
	public long TimeToNextGift()
	{
		double left = (long)playerData.info.giftLastTime + (double)playerData.info.timeToGift - NowMilliseconds();
		return (long)Math.Ceiling(left / 1000.0);
	}

	public bool HasGift()
	{
		return TimeToNextGift() <= 0;
	}

	#endregion

	#region Lone Ranger

	/// <summary>
	/// The best stars (1 to 3) of each completed level, in order across worlds. The live list.
	/// </summary>
	public List<int> GetLoneRangerLevels()
	{
		return playerData.loneRanger.loneRangerLevels;
	}

	/// <summary>
	/// 0 for a level not played yet.
	/// </summary>
	public int GetLoneRangerLevelStars(int index)
	{
		List<int> levels = playerData.loneRanger.loneRangerLevels;
		return (index >= 0 && index < levels.Count) ? levels[index] : 0;
	}

	/// <summary>
	/// A level past the completed ones is appended at the end; an earlier one gets its stars
	/// replaced (the caller passes only a better result).
	/// </summary>
	public void AddLoneRangerLevel(int index, int stars)
	{
		List<int> levels = playerData.loneRanger.loneRangerLevels;
		if (index < levels.Count)
		{
			levels[index] = stars;
		}
		else
		{
			levels.Add(stars);
		}
		SavePlayerData();
	}

	public int GetTotalStars()
	{
		int total = 0;
		foreach (int stars in playerData.loneRanger.loneRangerLevels)
		{
			total += stars;
		}
		return total;
	}

	/// <summary>
	/// The bot's skill, from the saved solo progress: the solo wins so far (IncreaseLoneRangerLevel),
	/// one lower for each loss since the last win; never below 0.
	/// </summary>
	public int GetLoneRangerLevel(int level)
	{
		return Mathf.Max(0, (int)playerData.loneRanger.loneRangerLevel - (int)playerData.loneRanger.loneRangerDeaths);
	}

	public void IncreaseLoneRangerLevel()
	{
		playerData.loneRanger.loneRangerLevel = (ObscuredInt)((int)playerData.loneRanger.loneRangerLevel + 1);
		SavePlayerData();
	}

	public void AddLoneRangerDeath()
	{
		playerData.loneRanger.loneRangerDeaths = (ObscuredInt)((int)playerData.loneRanger.loneRangerDeaths + 1);
		SavePlayerData();
	}

	public void ResetLoneRangerDeaths()
	{
		playerData.loneRanger.loneRangerDeaths = (ObscuredInt)0;
		SavePlayerData();
	}

	#endregion

	#region Tournament

	public int GetTournamentLevel()
	{
		return (int)playerData.sixPistols.tournamentLevel;
	}

	public void SetTournamentLevel(int level)
	{
		playerData.sixPistols.tournamentLevel = (ObscuredInt)level;
		SavePlayerData();
	}

	public void IncrementTournamentLevel()
	{
		SetTournamentLevel(GetTournamentLevel() + 1);
	}

	public List<PlayerBot> GetTournamentPlayers()
	{
		return playerData.sixPistols.tournamentPlayers;
	}

	public void SetTournamentPlayers(List<PlayerBot> players)
	{
		playerData.sixPistols.tournamentPlayers = players;
		SavePlayerData();
	}

	public int GetTournamentDeaths()
	{
		return (int)playerData.sixPistols.tournamentDeaths;
	}

	public void IncrementTournamentDeaths()
	{
		playerData.sixPistols.tournamentDeaths = (ObscuredInt)(GetTournamentDeaths() + 1);
		SavePlayerData();
	}

	/// <summary>
	/// True once the player has used the one continue of the current tournament.
	/// </summary>
	public bool GetUseTournamentContinue()
	{
		return (bool)playerData.sixPistols.tournamentUseContinue;
	}

	public void UserUseTournamentContinue()
	{
		playerData.sixPistols.tournamentUseContinue = (ObscuredBool)true;
		SavePlayerData();
	}

	public void ResetUseTournamentContinue()
	{
		playerData.sixPistols.tournamentUseContinue = (ObscuredBool)false;
		SavePlayerData();
	}

	public bool HasOpenTournament()
	{
		return (bool)playerData.sixPistols.tournamentOpen;
	}

	public void SetOpenTournament()
	{
		playerData.sixPistols.tournamentOpen = (ObscuredBool)true;
		SavePlayerData();
	}

	public void SetCloseTournament()
	{
		playerData.sixPistols.tournamentOpen = (ObscuredBool)false;
		SavePlayerData();
	}

	public bool IsFirstTimeTour()
	{
		return (bool)playerData.sixPistols.firstTimeTour;
	}

	/// <summary>
	/// Clears the first-time flag once the tournament intro has been shown.
	/// </summary>
	public void SetIsFirstTimeTour()
	{
		playerData.sixPistols.firstTimeTour = (ObscuredBool)false;
		SavePlayerData();
	}

	/// <summary>
	/// The database key of the player's own bot copy; empty until one is stored.
	/// </summary>
	public string GetPlayerBotKey()
	{
		return playerData.info.playerBotKey;
	}

	public void SetPlayerBotKey(string key)
	{
		playerData.info.playerBotKey = key;
		SavePlayerData();
	}

	#endregion

	#region Revenge

	/// <summary>
	/// The one pending revenge's opponent, or null when there is none.
	/// </summary>
	public PlayerBot GetRevengePlayerBot()
	{
		return playerData.revenge.revengePlayerBot;
	}

	public void SetRevengePlayerBot(PlayerBot playerBot)
	{
		playerData.revenge.revengePlayerBot = playerBot;
		SavePlayerData();
	}

	public bool GetRevengeOpen()
	{
		return (bool)playerData.revenge.revengeOpen;
	}

	public void SetRevengeOpen(bool open)
	{
		playerData.revenge.revengeOpen = (ObscuredBool)open;
		SavePlayerData();
	}

	public int GetRevengeLevel()
	{
		return (int)playerData.revenge.revengeLevel;
	}

	public void SetRevengeLevel(int level)
	{
		playerData.revenge.revengeLevel = (ObscuredInt)level;
		SavePlayerData();
	}

	/// <summary>
	/// The mode as the RevengeMode enum's number.
	/// </summary>
	public void SetRevengeMode(int mode)
	{
		playerData.revenge.revengeMode = (ObscuredInt)mode;
		SavePlayerData();
	}

	public void SetRevengeLaunchTime(long time)
	{
		playerData.revenge.revengeLaunchTime = (ObscuredLong)time;
		SavePlayerData();
	}

	public long GetRevengeTimeToShow()
	{
		return (long)playerData.revenge.revengeTimeToShow;
	}

	public void SetRevengeTimeToShow(long time)
	{
		playerData.revenge.revengeTimeToShow = (ObscuredLong)time;
		SavePlayerData();
	}

	/// <summary>
	/// True once the player has answered the revenge notifications question.
	/// </summary>
	public bool GetRevengeCheck()
	{
		return (bool)playerData.revenge.revengeCheck;
	}

	public void SetRevengeCheck(bool check)
	{
		playerData.revenge.revengeCheck = (ObscuredBool)check;
		SavePlayerData();
	}

	#endregion
}
