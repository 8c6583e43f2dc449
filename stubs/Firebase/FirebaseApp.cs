// Stands in for the Firebase app (Firebase, Firebase.Unity.Editor). Its dependencies are always
// available. The stand-in's accounts, signed-in user and database tree are kept together in
// firebase.json under Application.persistentDataPath, read on first use and written on each change,
// so a second start of the program finds them again.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
	public enum DependencyStatus { Available }

	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }

		/// <summary>
		/// Forgets what was read from the file, as a new start of the program would; the next use
		/// reads it again. A fresh persistentDataPath starts with no accounts and an empty tree.
		/// </summary>
		public static void Reset()
		{
			lock (Store.Lock) Store.Forget();
		}
	}

	/// <summary>The stand-in's saved state; callers hold Lock.</summary>
	static class Store
	{
		internal static readonly object Lock = new object();
		static string file;
		static Dictionary<string, object> data;

		/// <summary>Top level: "accounts" (email to password and uid), "currentUser" (email), "database" (the tree).</summary>
		internal static Dictionary<string, object> Data
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "firebase.json");
				if (data == null || path != file)
				{
					file = path;
					data = File.Exists(path) ? (Dictionary<string, object>)FromJson(JsonDocument.Parse(File.ReadAllText(path)).RootElement) : new Dictionary<string, object>();
				}
				return data;
			}
		}

		internal static void Forget() { data = null; }

		internal static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonSerializer.Serialize(data));
		}

		/// <summary>Numbers come back as long when whole, else double, as the real SDK gives them.</summary>
		static object FromJson(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => FromJson(p.Value));
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}

namespace Firebase.Unity.Editor
{
	/// <summary>Editor-only settings: kept nowhere, as no server is reached.</summary>
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) { }
		public static void SetEditorP12FileName(this FirebaseApp app, string fileName) { }
		public static void SetEditorServiceAccountEmail(this FirebaseApp app, string email) { }
		public static void SetEditorP12Password(this FirebaseApp app, string password) { }
	}
}
