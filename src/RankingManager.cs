/*
 * Talks to the Firebase Realtime Database for ranking data. Awake registers the first instance as
 * the static Manager, and Start reads the database location from AuthenticationController.
 * SetScore writes a ScoreEntry dictionary under ranking/scores keyed by the user's auth id. It
 * then passes the task outcome to ShowAlert.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Firebase;
using Firebase.Database;

public class RankingManager : MonoBehaviour {

    public static RankingManager Manager;

    private string DatabaseLocation;

    private const string RankingLocation = "ranking/scores";
    private const string CountLocation = "ranking/scores_count";

    private List<int> pendingScores = new List<int>();

    private void Awake() {
        // Only the first instance becomes Manager; later instances neither replace it nor get
        // destroyed.
        if (Manager == null) {
            Manager = this;
		}
	}

    private void Start() {
        DatabaseLocation = AuthenticationController.Controller.GetDatabaseLocation();
    }

    private void ShowAlert(string title, string message) {
    }

    public void SetScore(string userAuthId, int score) {
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference ranking = reference.Child(RankingLocation);

        // SetValueAsync replaces the whole node at the user's key, so each user holds a single
        // entry and a new score overwrites the previous one.
        ScoreEntry scoreEntry = new ScoreEntry(score);
        // Write
        ranking.Child(userAuthId).SetValueAsync(scoreEntry.ToDictionary()).ContinueWith(task => {
            // A canceled task may have no Exception, so its Message is read only for a fault.
            if (task.IsFaulted || task.IsCanceled) {
                ShowAlert(task.IsFaulted ? task.Exception.Message : "Canceled", task.IsFaulted ? task.Exception.ToString() : string.Empty);
            } else if (task.IsCompleted) {
                // Reached only on success, because faulted and canceled tasks are caught in the
                // branch above.
                ShowAlert("SCORE UPLOADED", userAuthId + ": " + score);
            }
        });
    }

    public void GetDuels(int numDuels, int score, UnityEngine.Events.UnityAction<List<PlayerBot>> callback) {
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference ranking = reference.Child(RankingLocation);
    }

    public void GetRanking(string userAuthId) {
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference ranking = reference.Child(RankingLocation);
    }
}
