// Stands in for the engine's analytics (UnityEngine.Analytics), which sends nothing, and its remote
// settings (UnityEngine.RemoteSettings), which hold no remote values: each read gives its default.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
	}
}

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public static int GetInt(string key, int defaultValue = 0) { return defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return defaultValue; }
	}
}
