/*
 * Serializable profile of a multiplayer participant: identity, look, stats, role, online flag and
 * per-match MultiplayerData. It converts to and from string-keyed dictionaries, storing the role
 * as an int.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerInfo
{
	public enum PlayerType
    {
		Creator,
		Joiner,
		Bot,
	}

	public string displayName;
	public string userId;

	public int character;
	public int item;
	public int extra;

	public int numWins;
	public int deaths;
	public int coins;

	/// <summary>
	/// Defaults to Creator, the first enum value, when the short constructor is used.
	/// </summary>
	public PlayerType type;

	public bool online = true;

	public MultiplayerData data;

	/// <summary>
	/// Starts online with a fresh MultiplayerData. type is left at its default.
	/// </summary>
	public PlayerInfo(
		string displayName,
		string userId,
		int character,
		int item,
		int extra,
		int numWins,
		int deaths,
		int coins
	)
	{
		this.displayName = displayName;
		this.userId = userId;
		this.character = character;
		this.item = item;
		this.extra = extra;
		this.numWins = numWins;
		this.coins = coins;
		this.deaths = deaths;

		data = new MultiplayerData();
	}

	public PlayerInfo(
		string displayName,
		string userId,
		int character,
		int item,
		int extra,
		int numWins,
		int deaths,
		int coins,
		PlayerType type,
		bool online,
		MultiplayerData data
	)
	{
		this.displayName = displayName;
		this.userId = userId;
		this.character = character;
		this.item = item;
		this.extra = extra;
		this.numWins = numWins;
		this.deaths = deaths;
		this.coins = coins;
		this.type = type;
		this.online = online;

		this.data = data;
	}

	/// <summary>
	/// Builds with the short constructor, then the initializer overwrites type, online and data.
	/// The MultiplayerData made by the constructor is replaced. online must be stored as a real
	/// bool, or the cast throws.
	/// </summary>
	public static PlayerInfo FromDictionary(Dictionary<string, object> dict)
	{
		return new PlayerInfo(
			dict["displayName"] as string,
			dict["userId"] as string,
			Convert.ToInt32(dict["character"]),
			Convert.ToInt32(dict["item"]),
			Convert.ToInt32(dict["extra"]),
			Convert.ToInt32(dict["numWins"]),
			Convert.ToInt32(dict["deaths"]),
			Convert.ToInt32(dict["coins"])
		) {
			type = (PlayerType)Convert.ToInt32(dict["type"]),
			online = (bool)dict["online"],
			data = MultiplayerData.FromDictionary(dict["data"] as Dictionary<string, object>)
		};
	}

	public Dictionary<string, object> ToDictionary()
	{
		return new Dictionary<string, object>
		{
			["displayName"] = displayName,
			["userId"] = userId,
			["character"] = character,
			["item"] = item,
			["extra"] = extra,
			["numWins"] = numWins,
			["deaths"] = deaths,
			["coins"] = coins,
			["type"] = (int)type,
			["online"] = online,
			["data"] = data.ToDictionary()
		};
	}

    public void SetCreator()
    {
        type = PlayerType.Creator;
    }

    public bool IsCreator()
    {
        return type == PlayerType.Creator;
    }

    /// <summary>
    /// Only the match data is cleared. Identity, stats and role stay.
    /// </summary>
    public void Reset()
	{
		data.Reset();
	}
}
