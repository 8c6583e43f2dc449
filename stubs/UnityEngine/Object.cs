// Stands in for Unity's engine: Object (with Unity's null semantics), GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. Lifecycle, coroutines and scenes live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool dead;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.dead; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && !Alive(this); }
		public override int GetHashCode() { return id; }

		/// <summary>Clones a GameObject (the only kind the scripts instantiate).</summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone((GameObject)(Object)original); }

		/// <summary>Destroys at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) Engine.pendingDestroys.Add((obj, Time.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (!Alive(g)) return;
			g = g.transform.root.gameObject;
			g.sceneData.roots.Remove(g);
			g.sceneData = SceneManager.DontDestroy;
			g.sceneData.roots.Add(g);
		}

		/// <summary>Components of the type on active objects, in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.components.Where(c => type.IsInstanceOfType(c) && !c.dead && c.gameObject.activeInHierarchy).ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal SceneData sceneData;   // set on root objects
		internal bool placeholder;      // made by the stand-in: GetComponent adds what is missing
		internal bool asset;            // a loaded prefab: outside every scene, never alive
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform();
			transform.go = this;
			comps.Add(transform);
			sceneData = Engine.building ?? SceneManager.Active;
			sceneData.roots.Add(this);
			Engine.objects.Add(this);
		}

		public Scene scene { get { return new Scene(transform.root.gameObject.sceneData); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !dead && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !asset); }
		}

		public void SetActive(bool value)
		{
			if (active == value || dead) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Propagate(this, !was);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.components.Add(c);
			Engine.Created(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.dead) return c;
			// On a placeholder, a missing component is added and filled instead of giving null as
			// Unity does.
			if (placeholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
				return Engine.AddFilled(this, type);
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool live;   // OnEnable delivered, OnDisable not yet
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && go.activeInHierarchy) Engine.SetLive(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public Vector3 position
		{
			// World position is the sum of local positions up the parent chain, ignoring the
			// parents' rotation and scale, unlike Unity.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		public void Rotate(Vector3 euler) { eulerAngles += euler; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			GameObject g = go;
			bool was = g.activeInHierarchy;
			Vector3 world = position;
			SceneData scene = root.gameObject.sceneData;
			if (parentT != null) parentT.children.Remove(this); else scene.roots.Remove(g);
			parentT = p;
			if (p != null) p.children.Add(this); else { g.sceneData = scene; scene.roots.Add(g); }
			if (worldPositionStays) position = world;
			if (was != g.activeInHierarchy) Engine.Propagate(g, !was);
		}

		List<Transform> Siblings { get { return parentT != null ? parentT.children : root.gameObject.sceneData.roots.Select(r => r.transform).ToList(); } }
		public int GetSiblingIndex() { return Siblings.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// Root objects are left in place, unlike Unity, which reorders them among the scene's
			// roots.
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
		}
	}

	/// <summary>Every GameObject's transform is a RectTransform here, so UI casts always work.</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 offsetMax;
		/// <summary>
		/// The rect always starts at the origin, unlike Unity, where it is offset by the pivot.
		/// </summary>
		public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
	}
}
