/*
 * Wraps an integer score and converts it to and from a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Database;

public class ScoreEntry
{
    public int score;

    public ScoreEntry() { }

    public ScoreEntry(int score)
    {
        this.score = score;
    }

    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> result = new Dictionary<string, object>
        {
            [".sv"] = "timestamp",
            ["score"] = score,
        };
        return result;
    }

    /// <summary>
    /// Only the "score" key is read, so a missing key throws KeyNotFoundException; Convert.ToInt32
    /// accepts any boxed numeric type, so a long 42 becomes 42.
    /// </summary>
    public static ScoreEntry FromDictionary(Dictionary<string, object> dictionary)
    {
        ScoreEntry result = new ScoreEntry
        {
            score = Convert.ToInt32(dictionary["score"]),
        };

        return result;
    }
}
