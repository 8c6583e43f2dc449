/*
 * Serializable record of a tournament opponent, with identity, look, counters and tap timing
 * values. It converts to and from the string-keyed dictionaries used for database reads and
 * writes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerBot
{
    public string userId;
    public string name;
    public int deaths;
    public int character;
    public int item;
    public int extra;
    public int numGames;

    public int score;
    public float baseFirstTap;
    public float baseFirstTapAny;
    public float baseTap;
    public float baseRepeatTap;
    public int fails;
    public int failsFirstTap;

    /// <summary>
    /// Short form used for generated bots. numGames, score, the tap values and both fail counters
    /// keep their defaults of 0.
    /// </summary>
    public PlayerBot(
        string userId,
        string name,
        int deaths,
        int character,
        int item,
        int extra
    ) {
        this.userId = userId;
        this.name = name;
        this.deaths = deaths;
        this.character = character;
        this.item = item;
        this.extra = extra;
    }

    public PlayerBot(
        string userId,
        string name,
        int deaths,
        int numGames,
        int score,
        int character,
        int item,
        int extra,
        float baseFirstTap,
        float baseFirstTapAny,
        float baseTap,
        float baseRepeatTap,
        int fails,
        int failsFirstTap
    ) {
        this.userId = userId;
        this.name = name;
        this.deaths = deaths;
        this.numGames = numGames;
        this.score = score;
        this.character = character;
        this.item = item;
        this.extra = extra;
        this.baseFirstTap = baseFirstTap;
        this.baseFirstTapAny = baseFirstTapAny;
        this.baseTap = baseTap;
        this.baseRepeatTap = baseRepeatTap;
        this.fails = fails;
        this.failsFirstTap = failsFirstTap;
    }

    /// <summary>
    /// Each key must be present, or the dictionary indexer throws. Convert handles the integer or
    /// floating types a database returns. A value that is not a string reads as null for userId or
    /// name.
    /// </summary>
    public static PlayerBot FromDictionary(Dictionary<string, object> dict)
    {
        string userId = dict["userId"] as string;
        string name = dict["name"] as string;
        int deaths = Convert.ToInt32(dict["deaths"]);
        int numGames = Convert.ToInt32(dict["numGames"]);
        int character = Convert.ToInt32(dict["character"]);
        int item = Convert.ToInt32(dict["item"]);
        int extra = Convert.ToInt32(dict["extra"]);
        float baseFirstTap = Convert.ToSingle(dict["baseFirstTap"]);
        float baseFirstTapAny = Convert.ToSingle(dict["baseFirstTapAny"]);
        float baseTap = Convert.ToSingle(dict["baseTap"]);
        float baseRepeatTap = Convert.ToSingle(dict["baseRepeatTap"]);
        int fails = Convert.ToInt32(dict["fails"]);
        int failsFirstTap = Convert.ToInt32(dict["failsFirstTap"]);

        // Score is not read from the dictionary and always starts at 0 here.
        return new PlayerBot(
            userId,
            name,
            deaths,
            numGames,
            0,
            character,
            item,
            extra,
            baseFirstTap,
            baseFirstTapAny,
            baseTap,
            baseRepeatTap,
            fails,
            failsFirstTap
        );
    }

    /// <summary>
    /// Score is not written, so a round trip through ToDictionary and FromDictionary resets it to
    /// 0.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>()
        {
            { "userId", userId },
            { "name", name },
            { "deaths", deaths },
            { "numGames", numGames },
            { "character", character },
            { "item", item },
            { "extra", extra },
            { "baseFirstTap", baseFirstTap },
            { "baseFirstTapAny", baseFirstTapAny },
            { "baseTap", baseTap },
            { "baseRepeatTap", baseRepeatTap },
            { "fails", fails },
            { "failsFirstTap", failsFirstTap },
        };
    }
}
