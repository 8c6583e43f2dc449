// Stands in for Unity's engine: the player loop (EngineHost), messages, Time, coroutines, Instantiate/Destroy
// and the placeholders that stand for what scenes and prefabs would have held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>What the host calls to play Unity's part: reset, frames, application messages, output.</summary>
	public static class EngineHost
	{
		/// <summary>Where Debug.Log, Application.OpenURL and the service stand-ins print.</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Destroys every object (OnDisable/OnDestroy), drops scenes and the scene table, time back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Engine.objects.Where(o => o.transform.parentT == null).ToList()) Engine.DestroyNow(g);
			Engine.objects.Clear(); Engine.components.Clear(); Engine.coroutines.Clear();
			Engine.pendingDestroys.Clear(); Engine.pendingScenes.Clear(); Engine.batch.Clear(); Engine.batchDepth = 0;
			Engine.now = Engine.delta = 0; Engine.frames = 0; Time.timeScale = 1f;
			Engine.building = null; Engine.prepare = null;
			SceneManager.Clear(); SceneTable.scenes.Clear();
			PlayerPrefs.values = null; Random.InitState(12345);
			Camera.mainCamera = null; EventSystems.EventSystem.instance = null;
		}

		/// <summary>One frame of 1/60 s: scene loads, Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Step() { Engine.Frame(); }

		/// <summary>Runs frames for that many seconds (60 frames a second).</summary>
		public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds * 60f - 1e-3f); n > 0; n--) Engine.Frame(); }

		public static void SendApplicationPause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		public static void SendApplicationFocus(bool focus) { Engine.Broadcast("OnApplicationFocus", focus); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return (float)Engine.delta; } }
		public static float timeScale = 1f;
	}

	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	/// <summary>The engine's state and the work behind the public API.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
		internal static readonly List<Action> pendingScenes = new List<Action>();
		internal static double now, delta;
		internal static int frames;
		internal static SceneData building;
		internal static Action<Component> prepare;
		internal static readonly List<Component> batch = new List<Component>();
		internal static int batchDepth;
		static readonly Assembly engine = typeof(Object).Assembly;
		const int DefaultItems = 3, MaxDepth = 6;

		#region Frame
		internal static void Frame()
		{
			frames++;
			// Each frame adds exactly 1/60 s times timeScale of game time, unlike Unity, where
			// deltaTime follows the real length of the frame.
			delta = Time.timeScale / 60.0;
			now += delta;
			List<Action> ops = pendingScenes.ToList();
			pendingScenes.Clear();
			foreach (Action op in ops) op();
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour m in Live())
					if (!m.started && m.live) { m.started = again = true; Send(m, "Start"); }
			}
			foreach (MonoBehaviour m in Live()) if (m.started && m.live) Send(m, "Update");
			foreach (Coroutine co in coroutines.ToList()) if (!co.done && !(co.wait is WaitForEndOfFrame) && Ready(co)) Advance(co);
			foreach (MonoBehaviour m in Live()) if (m.started && m.live) Send(m, "LateUpdate");
			foreach (Coroutine co in coroutines.ToList()) if (!co.done && co.wait is WaitForEndOfFrame) Advance(co);
			coroutines.RemoveAll(c => c.done);
			var due = pendingDestroys.Where(p => p.at <= now + 1e-4).ToList();
			pendingDestroys.RemoveAll(p => p.at <= now + 1e-4);
			foreach (var p in due) DestroyNow(p.obj);
		}

		static List<MonoBehaviour> Live() { return components.OfType<MonoBehaviour>().Where(m => m.live).ToList(); }

		internal static void Broadcast(string message, bool arg)
		{
			foreach (MonoBehaviour m in Live()) if (m.live) Send(m, message, arg);
		}
		#endregion

		#region Messages
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The script's own method of that name (private ones too, also on its base classes).</summary>
		internal static MethodInfo FindMessage(Type type, string name, int args)
		{
			if (messages.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return messages[(type, name, args)] = found;
		}

		/// <summary>Runs game code as the engine does: an exception is logged, not thrown.</summary>
		internal static void Safe(Action call)
		{
			try { call(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
		}

		internal static void Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour m)) return;
			MethodInfo method = FindMessage(c.GetType(), name, args.Length);
			if (method == null) return;
			Safe(() => { if (method.Invoke(c, args) is IEnumerator routine) StartCoroutine(m, routine); });
		}

		/// <summary>A component just added: awoken now, or with its batch (scene build, clone, placeholder).</summary>
		internal static void Created(Component c)
		{
			if (batchDepth > 0) batch.Add(c); else Wake(c);
		}

		internal static void EndBatch()
		{
			if (--batchDepth > 0) return;
			List<Component> list = batch.ToList();
			batch.Clear();
			foreach (Component c in list) Wake(c);
		}

		internal static void Wake(Component c)
		{
			if (c.dead || !c.go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !b.live && !c.dead && c.go.activeInHierarchy) SetLive(b, true);
		}

		internal static void SetLive(Behaviour b, bool on)
		{
			b.live = on;
			Send(b, on ? "OnEnable" : "OnDisable");
		}

		/// <summary>Delivers an activation change to the object and its active children.</summary>
		internal static void Propagate(GameObject g, bool on)
		{
			foreach (Component c in g.comps.ToList())
			{
				if (on) Wake(c);
				else
				{
					if (c is Behaviour b && b.live) SetLive(b, false);
					if (c is MonoBehaviour m) StopCoroutines(m);
				}
			}
			foreach (Transform t in g.transform.children.ToList()) if (t.go.activeSelf) Propagate(t.go, on);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform.children.ToList())
				foreach (GameObject x in Tree(t.go)) yield return x;
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
		{
			if (routine == null) return null;
			if (m.dead || !m.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = m };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour m)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)m) c.done = true;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.wait)
			{
				case WaitForSeconds _: return frames > co.frame && now >= co.until - 1e-4;
				case Coroutine c: return c.done;
				default: return frames > co.frame;
			}
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool failed = true, more = false;
				Safe(() => { more = top.MoveNext(); failed = false; });
				if (failed) co.done = true;
				if (co.done) break;
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = y;
				co.frame = frames;
				co.until = now + ((y as WaitForSeconds)?.seconds ?? 0f);
				break;
			}
		}
		#endregion

		#region Destroy and clone
		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Propagate(g, false);
				List<GameObject> tree = Tree(g).ToList();
				foreach (GameObject x in tree) foreach (Component c in x.comps.ToList()) Kill(c);
				foreach (GameObject x in tree) { x.dead = true; objects.Remove(x); }
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				else g.sceneData?.roots.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.go);
			else if (o is Component c)
			{
				if (c is Behaviour b && b.live) SetLive(b, false);
				Kill(c);
				c.go.comps.Remove(c);
			}
			else o.dead = true;
		}

		static void Kill(Component c)
		{
			if (c.dead) return;
			if (c is MonoBehaviour m) StopCoroutines(m);
			if (c.awoken) Send(c, "OnDestroy");
			c.dead = true;
			components.Remove(c);
		}

		/// <summary>Instantiate: copies the object tree with its components and their serialized fields;
		/// references inside the copied tree point at the copies.</summary>
		internal static GameObject Clone(GameObject src)
		{
			if (!Object.Alive(src)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			batchDepth++;
			GameObject copy = CopyObject(src, null, map, pairs);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			foreach (var (from, to) in pairs)
			{
				if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
				foreach (FieldInfo f in Fields(from.GetType()))
					if (f.DeclaringType.Assembly == engine ? !f.IsInitOnly : Serialized(f))
						f.SetValue(to, Copy(f.GetValue(from), map));
				batch.Add(to);
			}
			EndBatch();
			return copy;
		}

		static GameObject CopyObject(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag, placeholder = s.placeholder, active = s.activeSelf };
			RectTransform from = (RectTransform)s.transform, to = (RectTransform)g.transform;
			to.localPosition = from.localPosition; to.localScale = from.localScale; to.localRotation = from.localRotation;
			to.sizeDelta = from.sizeDelta; to.offsetMax = from.offsetMax;
			map[s] = g;
			map[from] = to;
			if (parent != null) to.SetParent(parent, false);
			foreach (Component c in s.comps.Where(c => !(c is Transform) && !c.dead))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform t in s.transform.children.ToList()) CopyObject(t.go, to, map, pairs);
			return g;
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return o != null && map.TryGetValue(o, out Object n) ? n : v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) r.Add(Copy(x, map));
				return r;
			}
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType || !OwnSerializable(v.GetType())) return v;
			object copy = New(v.GetType());
			foreach (FieldInfo f in Fields(v.GetType())) if (Serialized(f)) f.SetValue(copy, Copy(f.GetValue(v), map));
			return copy;
		}

		/// <summary>A fresh instance: through a parameterless constructor if there is one.</summary>
		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>Fields Unity would keep in a scene: public or [SerializeField], of a type it can store.</summary>
		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Storable(f.FieldType);
		}

		static bool Storable(Type t)
		{
			if (t.IsArray) return Storable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || OwnSerializable(t);
		}

		static bool OwnSerializable(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}
		#endregion

		#region Placeholders
		/// <summary>GetComponent on a placeholder: adds the missing component, filled like any placeholder
		/// and prepared by its scene's table entry, as if the scene had held it.</summary>
		internal static Component AddFilled(GameObject g, Type type)
		{
			batchDepth++;
			Component c = g.AddComponent(type);
			Action<Component> held = prepare;
			SceneData d = g.transform.root.gameObject.sceneData;
			if (prepare == null && d != null && SceneTable.scenes.TryGetValue(d.name, out var entry)) prepare = entry.prepare;
			Fill(c, 0);
			prepare = held;
			EndBatch();
			return c;
		}

		/// <summary>Lets the scene table prepare a new component, then fills its empty serialized fields.</summary>
		internal static void Fill(Component c, int depth)
		{
			prepare?.Invoke(c);
			// A placeholder's sound plays a clip, as the prefab's did (CoinParticle reads its length).
			if (c is AudioSource a && a.clip == null) a.clip = (AudioClip)Asset(typeof(AudioClip), "clip");
			FillFields(c, c.gameObject, depth, new HashSet<Object> { c });
		}

		static void FillFields(object target, GameObject owner, int depth, HashSet<Object> used)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (!Serialized(f) || f.DeclaringType.Assembly == engine) continue;
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (t == typeof(string)) { if (v == null) f.SetValue(target, ""); }
				else if (typeof(Object).IsAssignableFrom(t))
				{
					// An empty object reference is filled with a placeholder or a blank asset,
					// unlike Unity, where an unassigned field stays null.
					if (!(v is Object o && o != null)) f.SetValue(target, Make(t, f.Name, owner, depth, used, true));
				}
				else if (t.IsArray || t.IsGenericType)
				{
					Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					bool items = typeof(Object).IsAssignableFrom(e);
					// A null array or list of object references is made with three filled items,
					// where Unity would give an empty one.
					IList list = (IList)v ?? (t.IsArray ? Array.CreateInstance(e, items ? DefaultItems : 0) : (IList)Activator.CreateInstance(t));
					if (v == null && items && !t.IsArray) for (int i = 0; i < DefaultItems; i++) list.Add(null);
					for (int i = 0; i < list.Count; i++)
					{
						if (items && !(list[i] is Object o && o != null)) list[i] = Make(e, f.Name + "[" + i + "]", owner, depth, used, false);
						else if (list[i] != null && OwnSerializable(e) && depth < MaxDepth) FillFields(list[i], owner, depth + 1, used);
					}
					f.SetValue(target, list);
				}
				else if (OwnSerializable(t) && depth < MaxDepth)
				{
					if (v == null) f.SetValue(target, v = New(t));
					FillFields(v, owner, depth + 1, used);
				}
			}
		}

		static object Make(Type t, string name, GameObject owner, int depth, HashSet<Object> used, bool share)
		{
			if (t == typeof(GameObject) || t == typeof(Object)) return Placeholder(name, owner);
			if (!typeof(Component).IsAssignableFrom(t)) return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract ? Asset(t, name) : null;
			if (t.IsAbstract) return null;
			if (share && t.Assembly != engine)
			{
				// Only the scene being built and the boot managers count as "already in the scene".
				Component found = components.Where(c => t.IsInstanceOfType(c) && !c.dead && !c.go.transform.root.gameObject.asset && !used.Contains(c)
					&& InSceneOrBoot(c.go.transform.root.gameObject.sceneData)).FirstOrDefault();
				if (found != null) { used.Add(found); return found; }
			}
			GameObject g = Placeholder(name, owner);
			if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
			batchDepth++;
			Component made = g.AddComponent(t);
			used.Add(made);
			if (depth < MaxDepth) Fill(made, depth + 1);
			EndBatch();
			return made;
		}

		static bool InSceneOrBoot(SceneData d)
		{
			return d == building || d == SceneManager.DontDestroy || (d != null && d.name == "Boot");
		}

		static GameObject Placeholder(string name, GameObject owner)
		{
			GameObject g = new GameObject(name) { placeholder = true };
			g.transform.SetParent(owner.transform, false);
			return g;
		}

		/// <summary>A blank asset (sprite, clip, material, prefab...) outside every scene.</summary>
		internal static Object Asset(Type t, string name)
		{
			if (t == typeof(GameObject) || t == typeof(Object) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = new GameObject(name) { placeholder = true, asset = true };
				g.sceneData.roots.Remove(g);
				g.sceneData = null;
				objects.Remove(g);
				return typeof(Component).IsAssignableFrom(t) ? g.GetComponent(t) : g;
			}
			Object a = (Object)Activator.CreateInstance(t, true);
			a.name = name;
			return a;
		}
		#endregion
	}
}
