/*
 * Loads and stores tournament opponent records in the Firebase Realtime Database under
 * "player_bots". FindPlayerBots fetches the least-played records, bumps their game counts, pads
 * with generated bots, orders them and returns them through a callback on UnityThread.
 * StorePlayerBot saves the local player's record under their auth id, creating it or overwriting
 * it while keeping the stored game count. Firebase results arrive in ContinueWith continuations,
 * and most follow-up work is handed to UnityThread.executeInUpdate.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using Firebase.Database;

public class TournamentManager : MonoBehaviour
{
    public static TournamentManager Manager;

    private string DatabaseLocation;
    private const string PlayerBotsLocation = "player_bots";

    void Awake()
	{
        // The first instance to wake becomes the shared Manager. Later instances do not replace
        // it.
        if (Manager == null)
        {
            Manager = this;
        }
	}

    void Start()
    {
        DatabaseLocation = AuthenticationController.Controller.GetDatabaseLocation();
    }

    private void ShowAlert(string title, string message)
	{
	}

    public void FindPlayerBots(PlayerInfo playerInfo, int numBots, UnityEngine.Events.UnityAction<List<PlayerBot>> callback)
	{
        DatabaseReference dbReference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference playerBotsListRef = dbReference.Child(PlayerBotsLocation);
        // Ordering by numGames and taking the first numBots returns the records used in the fewest
        // games.
        playerBotsListRef.OrderByChild("numGames").LimitToFirst(numBots).GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted || task.IsCanceled)
            {
                if (task.Exception != null)
                {
                    ShowAlert(task.Exception.Message, task.Exception.ToString());
                }
                // On failure, the callback receives null instead of a list, directly from the
                // continuation rather than through UnityThread.
                callback(null);
            }
            else if (task.IsCompleted)
            {
                UnityThread.executeInUpdate(() => {
                    var snapshot = task.Result.Children;
                    List<PlayerBot> playerBots = new List<PlayerBot>();
                    List<string> keys = new List<string>();
                    foreach (DataSnapshot data in snapshot)
                    {
                        PlayerBot playerBot = PlayerBot.FromDictionary(data.Value as Dictionary<string, object>);

                        // A bot sharing the player's display name is given a generated name. The
                        // rename is also written back by UpdatePlayerBotNumGames below.
                        if (playerBot.name == playerInfo.displayName)
                        {
                            playerBot.name = EnemyBot.GenerateBotName(UnityEngine.Random.Range(5, 10));
                        }

                        playerBots.Add(playerBot);
                        keys.Add(data.Key);
                    }

                    // keys and playerBots are filled in the same loop, so index i of each refers
                    // to the same record. Only fetched bots are updated, never the generated
                    // padding.
                    UpdatePlayerBotNumGames(keys, playerBots);

                    if (playerBots.Count < numBots)
                    {
                        // Padding bots have userId "BOT", 100 to 199 deaths, a random character
                        // and an item from 0 to 4. Their tap values stay 0.
                        while (playerBots.Count < numBots)
                        {
                            PlayerBot pBot = new PlayerBot(
                                "BOT",
                                EnemyBot.GenerateBotName(UnityEngine.Random.Range(5, 10)),
                                UnityEngine.Random.Range(100, 200),
                                UnityEngine.Random.Range(0, PlayerInfoController.Controller.GetTotalCharacters()),
                                UnityEngine.Random.Range(0, 5),
                                0
                            );
                            playerBots.Add(pBot);
                        }
                    }

                    // Sorts by baseFirstTap from highest to lowest.
                    playerBots.Sort(delegate (PlayerBot x, PlayerBot y) { return y.baseFirstTap.CompareTo(x.baseFirstTap); });

                    // Zero-baseFirstTap bots, which include every padding bot, are then moved to
                    // the front of the list.
                    playerBots = SortPlayerBotsZeros(playerBots);

                    callback(playerBots);
                });
            }
        });
    }

    /// <summary>
    /// Each zero bot is inserted at index 0, so zero bots end up in reverse order ahead of the
    /// rest. For example, [A 0.9, B 0.5, C 0, D 0] becomes [D, C, A, B].
    /// </summary>
    private List<PlayerBot> SortPlayerBotsZeros(List<PlayerBot> playerBots)
    {
        List<PlayerBot> playerBotsSort = new List<PlayerBot>();

        for (int i = 0; i < playerBots.Count; i++)
        {
            PlayerBot playerBot = playerBots[i];
            if (playerBot.baseFirstTap == 0f)
            {
                playerBotsSort.Insert(0, playerBot);
            }
            else
            {
                playerBotsSort.Add(playerBot);
            }
        }

        return playerBotsSort;
    }

    private void UpdatePlayerBotNumGames(List<string> keys, List<PlayerBot> bots)
	{
        DatabaseReference dbReference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference playerBotsListRef = dbReference.Child(PlayerBotsLocation);

        Dictionary<string, object> childUpdates = new Dictionary<string, object>();
        for (int i = 0; i < keys.Count; i++)
        {
            // Increments the in-memory count before serializing, so the caller's bots and the
            // stored records agree. All records go in one multi-child update.
            bots[i].numGames++;
            childUpdates.Add(keys[i], bots[i].ToDictionary());
        }

        playerBotsListRef.UpdateChildrenAsync(childUpdates);
    }

    public void StorePlayerBot(PlayerBot playerBot)
    {
        DatabaseReference dbReference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference playerBotsListRef = dbReference.Child(PlayerBotsLocation);

        string userIdAuth = PlayerInfoController.Controller.GetUserAuthId();

        // Without an auth id there is no key to store under, so nothing is saved.
        if (userIdAuth.Length == 0)
        {
            return;
        }

        // The record's key is the player's auth id. Its existence decides between update and
        // create, and read failures are ignored.
        playerBotsListRef.Child(userIdAuth).GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted || task.IsCanceled)
            {
            }
            else if (task.IsCompleted)
            {
                if (task.Result.Exists)
                {
                    UnityThread.executeInUpdate(() => {
                        UpdatePlayerBot(playerBotsListRef, userIdAuth, playerBot);
                    });
                }
                else
                {
                    UnityThread.executeInUpdate(() => {
                        CreatePlayerBot(playerBotsListRef, userIdAuth, playerBot);
                    });
                }
            }
        });
    }

    private void CreatePlayerBot(DatabaseReference databaseReference, string key, PlayerBot playerBot)
    {
        Dictionary<string, object> entryValues = playerBot.ToDictionary();

        // The key is recorded with PlayerInfoController before the write starts.
        PlayerInfoController.Controller.SetPlayerBotKey(key);

        databaseReference.Child(key).SetValueAsync(entryValues);
    }

    private void UpdatePlayerBot(DatabaseReference databaseReference, string key, PlayerBot playerBot)
    {
        // Re-reads the stored record and carries over its numGames. This keeps the count raised by
        // other players' fetches instead of overwriting it with the local value.
        databaseReference.Child(key).GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted || task.IsCanceled)
            {
            }
            else if (task.IsCompleted && task.Result.Exists)
            {
                PlayerBot oldBot = PlayerBot.FromDictionary(task.Result.Value as Dictionary<string, object>);

                playerBot.numGames = oldBot.numGames;

                UnityThread.executeInUpdate(() => {
                    Dictionary<string, object> entryValues = playerBot.ToDictionary();
                    databaseReference.Child(key).SetValueAsync(entryValues);

                });
            }
        });
    }

    /// <summary>
    /// Writes a generated bot under a fresh push key, with 50 to 99 deaths, and records that key
    /// with PlayerInfoController.
    /// </summary>
    public void CreateTestPlayerBot()
    {
        PlayerBot playerBot = new PlayerBot(
            "BOT",
            EnemyBot.GenerateBotName(UnityEngine.Random.Range(5, 10)),
            UnityEngine.Random.Range(50, 100),
            UnityEngine.Random.Range(0, PlayerInfoController.Controller.GetTotalCharacters()),
            UnityEngine.Random.Range(0, 5),
            0
        );

        DatabaseReference dbReference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference playerBotsListRef = dbReference.Child(PlayerBotsLocation);

        Dictionary<string, object> entryValues = playerBot.ToDictionary();

        // Push().Key generates a new unique child key locally. Nothing is written until
        // SetValueAsync runs.
        string key = playerBotsListRef.Push().Key;

        PlayerInfoController.Controller.SetPlayerBotKey(key);

        playerBotsListRef.Child(key).SetValueAsync(entryValues);
    }
}
