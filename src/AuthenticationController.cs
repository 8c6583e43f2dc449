/*
 * Signs the player into Firebase Authentication with an email-style username built from the
 * player's id and a password kept per install. Authenticate picks the path: a stored auth id from
 * PlayerInfoController means sign in, and none means create an account. A failed creation falls
 * back to sign-in with the same credentials. Both success paths write the returned Firebase user
 * id back through SetUserAuthId, so the next Authenticate call takes the sign-in path.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Security.Cryptography;
using Firebase;
using Firebase.Auth;
using Firebase.Unity.Editor;

public class AuthenticationController : MonoBehaviour {
    public static AuthenticationController Controller;
    private const string DatabaseLocation = "https://YOUR_PROJECT_ID.firebaseio.com";
    private const string PasswordKey = "authPassword";
    
    void Awake() {
        // Only the first instance claims Controller; a later one keeps the existing reference but
        // still runs the dependency check below.
        if (Controller == null) {
            Controller = this;
        }
		FirebaseCheckAndFixDependencies();
    }

	private void SetupFirebaseUnityEditor() {
		FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, DatabaseLocation);
		FirebaseEditorExtensions.SetEditorP12FileName(FirebaseApp.DefaultInstance, "YOUR_P12_FILE.p12");
		FirebaseEditorExtensions.SetEditorServiceAccountEmail(FirebaseApp.DefaultInstance, "YOUR_SERVICE_ACCOUNT@YOUR_PROJECT_ID.iam.gserviceaccount.com");
		FirebaseEditorExtensions.SetEditorP12Password(FirebaseApp.DefaultInstance, "YOUR_P12_PASSWORD");
	}

	private void FirebaseCheckAndFixDependencies() {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            // The check completes asynchronously, and only a status other than Available has an
            // effect: a logged error.
            if (dependencyStatus == DependencyStatus.Available) {
            } else {
                Debug.LogError(System.String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

	public string GetDatabaseLocation() {
		return DatabaseLocation;
	}

	private void ShowAlert(string title, string message) {
	}

	private string CalculateMD5Hash(string input) {
        using (var md5 = MD5.Create()) {
		    // Characters outside ASCII are encoded as '?' before hashing; each of the 16 hash
		    // bytes then becomes two uppercase hex digits, so a byte of 10 gives "0A" and the
		    // result is always 32 characters.
		    var inputBytes = Encoding.ASCII.GetBytes(input);
		    var hash = md5.ComputeHash(inputBytes);

		    var sb = new StringBuilder();
		    for (int i = 0; i < hash.Length; i++) {
		        sb.Append(hash[i].ToString("X2"));
		    }

		    return sb.ToString();
        }
	}

	/// <summary>
	/// Each install keeps a random password of its own, so the username gives no way to it. An
	/// account made before one was kept still signs in with the hash of its username.
	/// </summary>
	private string Password() {
		var password = PlayerPrefs.GetString(PasswordKey, string.Empty);
		if (password.Length > 0) {
			return password;
		}
		// A stored auth id with no saved password marks an account from before the random
		// password; nothing is saved on this branch, so it is taken again on every call.
		if (PlayerInfoController.Controller.GetUserAuthId().Length > 0) {
			return CalculateMD5Hash(Username());
		}

		// 24 random bytes encode to exactly 32 Base64 characters with no padding, since 24 is a
		// multiple of 3.
		var bytes = new byte[24];
		using (var random = RandomNumberGenerator.Create()) {
			random.GetBytes(bytes);
		}
		password = Convert.ToBase64String(bytes);
		// Saved before returning so that a later SignInUser call on this install reuses the
		// password CreateUser registered.
		PlayerPrefs.SetString(PasswordKey, password);
		PlayerPrefs.Save();
		return password;
	}

	public void Authenticate()  {
		FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        var userAuthId = PlayerInfoController.Controller.GetUserAuthId();
        if (userAuthId.Length > 0) {
            SignInUser();
        } else {
            CreateUser();
		}
	}

	private string Username() {
		var username = PlayerInfoController.Controller.GetPlayerInfo().userId;
		// Colons are removed from the player id before the fixed domain is appended; an id of
		// "ab:cd" yields "abcd" as the local part.
		username = string.Format("{0}@players.example", username.Replace(":", string.Empty));
		return username;
	}

	private void CreateUser() {
		FirebaseAuth auth = FirebaseAuth.DefaultInstance;
		var username = Username();
		var password = Password();
		auth.CreateUserWithEmailAndPasswordAsync(username, password).ContinueWith(task => {
			if (task.IsCanceled || task.IsFaulted) {
				// A failed or canceled creation is retried as a sign-in with the same username and
				// password, passed to UnityThread.executeInUpdate as the success path also does.
				UnityThread.executeInUpdate(() => SignInUser());
				Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);
				return;
			}

			// Firebase user has been created.
			Firebase.Auth.FirebaseUser newUser = task.Result;
			Debug.LogFormat("User created in successfully: {0} ({1})", newUser.DisplayName, newUser.UserId);
			// Storing the new user id makes later Authenticate calls sign in instead of creating
			// another account.
			UnityThread.executeInUpdate(() => {
                PlayerInfoController.Controller.SetUserAuthId(newUser.UserId);	
            });
        });
	}

	private void SignInUser() {
		FirebaseAuth auth = FirebaseAuth.DefaultInstance;
		var username = Username();
		var password = Password();
		auth.SignInWithEmailAndPasswordAsync(username, password).ContinueWith(task => {
			// Cancellation and faults return without storing an auth id, so PlayerInfoController
			// keeps whatever id it already had.
			if (task.IsCanceled) {
				Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");
				ShowAlert("Sign Cancel", "SignInWithEmailAndPasswordAsync was canceled.");

				return;
			} else if (task.IsFaulted) {
				Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);
				ShowAlert("Sign Error", task.Exception.Message);
				return;
			} else {
				Firebase.Auth.FirebaseUser newUser = task.Result;
				Debug.LogFormat("User signed in successfully: {0} ({1})", newUser.DisplayName, newUser.UserId);
				ShowAlert("SignIn OK", "User signed in successfully");
				UnityThread.executeInUpdate(() => {
                    PlayerInfoController.Controller.SetUserAuthId(newUser.UserId);	
                });
			}
		});
	}

	private void StartPlayerBotTest() {
		var player = PlayerInfoController.Controller.GetPlayerInfo();
		var bot = new PlayerBot(player.userId + "BOT",
								player.displayName,
								player.deaths,
								0,
								0,
								player.character,
								player.item,
								player.extra,
								0.5366789f,
								0.5366789f,
								0.4007955f,
								0.16007149f,
								1,
								0);
		TournamentManager.Manager.StorePlayerBot(bot);
	}

	public string GetCurrentUser() {
		FirebaseUser user = FirebaseAuth.DefaultInstance.CurrentUser;
		// Returns the literal "No User" when nobody is signed in, otherwise the display name and
		// user id joined by " - ".
		if (user == null) {
			return "No User";
		} else {
			return user.DisplayName + " - " + user.UserId;
		}
	}
}
