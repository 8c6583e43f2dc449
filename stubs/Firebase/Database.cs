// Stands in for Firebase Realtime Database (Firebase.Database) on the stand-in's in-memory tree
// (saved with the accounts, see FirebaseApp.cs). Values are read back as the real SDK gives them:
// objects as Dictionary<string, object>, whole numbers as long, others as double. Tasks come back
// completed; continuations run off the main thread, as with the real SDK.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

		public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }
	}

	public class Query
	{
		internal readonly string[] path;
		string orderBy;
		int limit = int.MaxValue;

		internal Query(string[] path) { this.path = path; }

		public Query OrderByChild(string child) { return new Query(path) { orderBy = child, limit = limit }; }
		public Query LimitToFirst(int count) { return new Query(path) { orderBy = orderBy, limit = count }; }

		public Task<DataSnapshot> GetValueAsync()
		{
			lock (Store.Lock)
			{
				object node = Store.Data.TryGetValue("database", out object root) ? root : null;
				foreach (string key in path) node = node is Dictionary<string, object> d && d.TryGetValue(key, out object child) ? child : null;
				return Task.FromResult(new DataSnapshot(path.LastOrDefault(), Copy(node), orderBy, limit));
			}
		}

		static object Copy(object value) { return value is Dictionary<string, object> d ? d.ToDictionary(p => p.Key, p => Copy(p.Value)) : value; }
	}

	public class DatabaseReference : Query
	{
		static readonly Random random = new Random();

		internal DatabaseReference(string[] path) : base(path) { }

		public string Key { get { return path.LastOrDefault(); } }

		public DatabaseReference Child(string pathString)
		{
			return new DatabaseReference(path.Concat(pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray());
		}

		/// <summary>A child under a new key that sorts after the earlier ones.</summary>
		public DatabaseReference Push()
		{
			const string chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
			char[] key = new char[20];
			long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			for (int i = 7; i >= 0; i--, time /= 64) key[i] = chars[(int)(time % 64)];
			for (int i = 8; i < 20; i++) key[i] = chars[random.Next(64)];
			return Child(new string(key));
		}

		public Task SetValueAsync(object value) { return Write(() => Put(path, value)); }

		/// <summary>Each key is a path below this reference; the others are left as they are.</summary>
		public Task UpdateChildrenAsync(IDictionary<string, object> update)
		{
			return Write(() => { foreach (KeyValuePair<string, object> pair in update) Put(Child(pair.Key).path, pair.Value); });
		}

		static Task Write(Action write)
		{
			try
			{
				lock (Store.Lock)
				{
					write();
					Store.Save();
				}
				return Task.CompletedTask;
			}
			catch (Exception e) { return Task.FromException(e); }
		}

		static void Put(string[] path, object value)
		{
			object root = Put(Store.Data.TryGetValue("database", out object r) ? r : null, path, 0, Value(value));
			if (root == null) Store.Data.Remove("database");
			else Store.Data["database"] = root;
		}

		/// <summary>Sets the value at path[i..] below node; empty objects vanish, as in the real tree.</summary>
		static object Put(object node, string[] path, int i, object value)
		{
			if (i == path.Length) return value;
			Dictionary<string, object> d = node as Dictionary<string, object> ?? new Dictionary<string, object>();
			object child = Put(d.TryGetValue(path[i], out object c) ? c : null, path, i + 1, value);
			if (child == null) d.Remove(path[i]);
			else d[path[i]] = child;
			return d.Count == 0 ? null : d;
		}

		/// <summary>
		/// The stored form of a value. {".sv": "timestamp"} becomes the time of saving in
		/// milliseconds; other keys starting with "." are not stored.
		/// </summary>
		static object Value(object value)
		{
			switch (value)
			{
				case null: return null;
				case string _: case bool _: return value;
				case IDictionary d:
					if (d.Count == 1 && d.Contains(".sv")) return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
					Dictionary<string, object> result = new Dictionary<string, object>();
					foreach (DictionaryEntry e in d)
					{
						object v = Value(e.Value);
						if (v != null && !((string)e.Key).StartsWith(".")) result[(string)e.Key] = v;
					}
					return result.Count == 0 ? null : result;
				default:
					double x = Convert.ToDouble(value, CultureInfo.InvariantCulture);
					return x == Math.Floor(x) && Math.Abs(x) < 9e18 ? (object)(long)x : x;
			}
		}
	}

	public class DataSnapshot
	{
		readonly List<DataSnapshot> children = new List<DataSnapshot>();

		public string Key { get; }
		public object Value { get; }
		public bool Exists { get { return Value != null; } }
		public IEnumerable<DataSnapshot> Children { get { return children; } }

		/// <summary>Children in query order: by the orderBy child's value, else by key; at most limit of them.</summary>
		internal DataSnapshot(string key, object value, string orderBy = null, int limit = int.MaxValue)
		{
			Key = key;
			if (value is Dictionary<string, object> d)
			{
				List<KeyValuePair<string, object>> kept = d
					.OrderBy(p => orderBy == null ? null : p.Value is Dictionary<string, object> c && c.TryGetValue(orderBy, out object v) ? v : null, Comparer<object>.Create(Compare))
					.ThenBy(p => p.Key, StringComparer.Ordinal).Take(limit).ToList();
				children = kept.Select(p => new DataSnapshot(p.Key, p.Value)).ToList();
				value = kept.Count == 0 ? null : kept.ToDictionary(p => p.Key, p => p.Value);
			}
			Value = value;
		}

		/// <summary>The real ordering: missing first, then false, true, numbers, text, objects.</summary>
		static int Compare(object a, object b)
		{
			int rank = Rank(a).CompareTo(Rank(b));
			if (rank != 0 || a == null) return rank;
			if (a is string s) return string.CompareOrdinal(s, (string)b);
			return a is bool || a is IDictionary ? 0 : Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
		}

		static int Rank(object v) { return v == null ? 0 : v is bool x ? (x ? 2 : 1) : v is string ? 4 : v is IDictionary ? 5 : 3; }
	}
}
