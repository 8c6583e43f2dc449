// Stands in for Unity's engine: scenes (UnityEngine.SceneManagement). A scene is built from the host's
// SceneTable: one object a root script, its empty fields filled with placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal sealed class SceneData
	{
		internal readonly string name;
		internal bool loaded = true;
		internal readonly List<GameObject> roots = new List<GameObject>();
		internal SceneData(string name) { this.name = name; }
	}

	public struct Scene
	{
		internal readonly SceneData d;
		internal Scene(SceneData d) { this.d = d; }
		public string name { get { return d?.name; } }
		public bool isLoaded { get { return d != null && d.loaded; } }
		/// <summary>The scene's root objects, in creation order.</summary>
		public GameObject[] GetRootGameObjects() { return d == null ? new GameObject[0] : d.roots.Where(g => g != null).ToArray(); }
		public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
		public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
		public override bool Equals(object o) { return o is Scene s && s.d == d; }
		public override int GetHashCode() { return d?.GetHashCode() ?? 0; }
	}

	/// <summary>What each scene holds: its root scripts, and a hook that prepares each new component.</summary>
	public static class SceneTable
	{
		internal static readonly Dictionary<string, (Action<Component> prepare, Type[] roots)> scenes = new Dictionary<string, (Action<Component>, Type[])>();
		public static void Add(string sceneName, Action<Component> prepare, params Type[] rootScripts) { scenes[sceneName] = (prepare, rootScripts); }
	}

	public static class SceneManager
	{
		static readonly List<SceneData> loaded = new List<SceneData>();
		static SceneData active;
		internal static SceneData DontDestroy = new SceneData("DontDestroyOnLoad");
		public static event UnityAction<Scene> sceneUnloaded;

		/// <summary>Where new objects go outside a scene build (an empty scene before any load).</summary>
		internal static SceneData Active
		{
			get
			{
				if (active == null || !active.loaded) { active = loaded.FirstOrDefault() ?? new SceneData("Untitled"); if (!loaded.Contains(active)) loaded.Add(active); }
				return active;
			}
		}

		internal static void Clear()
		{
			loaded.Clear();
			active = null;
			DontDestroy = new SceneData("DontDestroyOnLoad");
			sceneUnloaded = null;
		}

		/// <summary>Loaded scenes (not counting DontDestroyOnLoad), in load order.</summary>
		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
		public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }

		/// <summary>The scene is built from the SceneTable at the start of the next frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (SceneTable.scenes.ContainsKey(sceneName)) Engine.pendingScenes.Add(() => Build(sceneName, mode));
			else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Unloaded at the start of the next frame (the scripts ignore the operation Unity returns).</summary>
		public static void UnloadSceneAsync(Scene scene)
		{
			if (scene.isLoaded) Engine.pendingScenes.Add(() => Unload(scene.d));
		}

		static void Build(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) foreach (SceneData s in loaded.ToList()) Unload(s);
			SceneData d = new SceneData(name);
			loaded.Add(d);
			if (mode == LoadSceneMode.Single || active == null || !active.loaded) active = d;
			var (prepare, roots) = SceneTable.scenes[name];
			Engine.building = d;
			Engine.prepare = prepare;
			Engine.batchDepth++;
			List<Component> made = roots.Select(t => new GameObject(t.Name) { placeholder = true }.AddComponent(t)).ToList();
			foreach (Component c in made) Engine.Fill(c, 0);
			Engine.building = null;
			Engine.prepare = null;
			Engine.EndBatch();
		}

		static void Unload(SceneData d)
		{
			if (!d.loaded) return;
			foreach (GameObject g in d.roots.ToList()) Engine.DestroyNow(g);
			d.loaded = false;
			loaded.Remove(d);
			Engine.Safe(() => sceneUnloaded?.Invoke(new Scene(d)));
		}
	}
}
