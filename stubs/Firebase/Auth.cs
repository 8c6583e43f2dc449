// Stands in for Firebase Authentication (Firebase.Auth) with email and password accounts kept by
// the stand-in (see FirebaseApp.cs). Creating an account fails for an email in use; signing in
// fails for an unknown email or a wrong password. Tasks come back completed (or faulted).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Auth
{
	public class FirebaseUser
	{
		public string UserId { get; }
		/// <summary>Empty: email accounts have no display name.</summary>
		public string DisplayName { get { return ""; } }

		internal FirebaseUser(string userId) { UserId = userId; }
	}

	public class FirebaseAuth
	{
		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

		public FirebaseUser CurrentUser
		{
			get
			{
				lock (Store.Lock) return Store.Data.TryGetValue("currentUser", out object email) ? User((string)email) : null;
			}
		}

		public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
		{
			lock (Store.Lock)
			{
				if (Accounts().ContainsKey(email)) return Task.FromException<FirebaseUser>(new Exception("The email address is already in use by another account."));
				Accounts()[email] = new Dictionary<string, object> { { "password", password }, { "uid", Guid.NewGuid().ToString("N").Substring(0, 28) } };
				return SignedIn(email);
			}
		}

		public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
		{
			lock (Store.Lock)
			{
				if (!Accounts().TryGetValue(email, out object account)) return Task.FromException<FirebaseUser>(new Exception("There is no user record corresponding to this identifier."));
				if ((string)((Dictionary<string, object>)account)["password"] != password) return Task.FromException<FirebaseUser>(new Exception("The password is invalid."));
				return SignedIn(email);
			}
		}

		static Dictionary<string, object> Accounts()
		{
			if (!Store.Data.TryGetValue("accounts", out object accounts)) Store.Data["accounts"] = accounts = new Dictionary<string, object>();
			return (Dictionary<string, object>)accounts;
		}

		static Task<FirebaseUser> SignedIn(string email)
		{
			Store.Data["currentUser"] = email;
			Store.Save();
			return Task.FromResult(User(email));
		}

		static FirebaseUser User(string email)
		{
			return Accounts().TryGetValue(email, out object account) ? new FirebaseUser((string)((Dictionary<string, object>)account)["uid"]) : null;
		}
	}
}
