// Stands in for Unity's engine: Application, Debug, PlayerPrefs (a file under persistentDataPath), JsonUtility
// (System.Text.Json on public fields), WWW (file:// URLs), Screen, Handheld, Resources, the inspector attributes
// and the engine's enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public enum SystemLanguage { English, French, Italian, Portuguese, Spanish }
	public enum TextAnchor { MiddleRight = 5 }
	public enum TextureFormat { RGB24 = 3 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }

	public static class Application
	{
		/// <summary>AppContext.BaseDirectory/StreamingAssets (Game.csproj copies them there).</summary>
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>The environment variable UNITY_PERSISTENT_DATA_PATH, else a folder in the user's data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>English: the only language whose texts are in StreamingAssets.</summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// A fixed "1.0" here, where Unity returns the version set in the project's player
		/// settings.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate = -1;
		/// <summary>
		/// Only prints the URL through EngineHost.Output, where Unity opens it on the device.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Output("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Output(message?.ToString() ?? "Null"); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogError(object message) { Log("Error: " + message); }
		/// <summary>
		/// Unity logs the whole exception with its stack trace; here lines naming System.Reflection
		/// or InvokeStub_ are dropped and only the first four of the rest are printed, through Log
		/// with an "Exception: " prefix.
		/// </summary>
		public static void LogException(Exception e)
		{
			var lines = e.ToString().Split('\n').Select(l => l.TrimEnd()).Where(l => !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_"));
			Log("Exception: " + string.Join("\n", lines.Take(4)));
		}
	}

	/// <summary>Keeps values in persistentDataPath/playerprefs.json, written on each change.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
		static bool Get(string key, JsonValueKind kind, out JsonElement e) { return Values.TryGetValue(key, out e) && e.ValueKind == kind; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue) { return Get(key, JsonValueKind.Number, out JsonElement e) && e.TryGetInt32(out int i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Get(key, JsonValueKind.String, out JsonElement e) ? e.GetString() : defaultValue; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	/// <summary>System.Text.Json on public and [SerializeField] fields, as Unity's JsonUtility.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
		};

		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			foreach (JsonPropertyInfo p in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))).ToList())
				info.Properties.Remove(p);
			Type t = info.Type;
			if (t.IsClass && t.GetConstructor(Type.EmptyTypes) == null) info.CreateObject = () => Engine.New(t);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
			{
				JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				p.Get = f.GetValue;
				p.Set = f.SetValue;
				info.Properties.Add(p);
			}
		}

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
	}

	/// <summary>Reads a file:// URL at once; a path with no scheme, or an unreadable file, gives empty text.</summary>
	public class WWW : IDisposable
	{
		public readonly string text = "";
		public WWW(string url)
		{
			try { if (url.StartsWith("file://")) text = File.ReadAllText(url.Substring(7)); }
			catch (Exception) { }
		}
		public bool isDone { get { return true; } }
		public void Dispose() { }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fields fixed at 1080 by 1920, where Unity's are read-only properties giving the
		/// real screen's size.
		/// </summary>
		public static int width = 1080, height = 1920;
	}

	public static class Handheld
	{
		/// <summary>
		/// Empty: nothing happens, where Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class Resources
	{
		/// <summary>A blank placeholder prefab named after the path.</summary>
		public static Object Load(string path) { return Engine.Asset(typeof(GameObject), Path.GetFileName(path)); }
	}
}
