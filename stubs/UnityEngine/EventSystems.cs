// Stands in for Unity's engine: UnityEngine.EventSystems (EventSystem, PointerEventData, ExecuteEvents).
using System.Linq;

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public class EventSystem : Behaviour
	{
		internal static EventSystem instance;
		/// <summary>Made on first use.</summary>
		public static EventSystem current
		{
			get
			{
				// Unlike Unity, where current is null when no EventSystem is loaded, one is made
				// here and kept across scene loads.
				if (instance == null) { GameObject g = new GameObject("EventSystem"); Object.DontDestroyOnLoad(g); instance = g.AddComponent<EventSystem>(); }
				return instance;
			}
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, PointerEventData eventData);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown(e);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp(e);

		/// <summary>Calls the handler on each active component of the target that implements T.</summary>
		public static bool Execute<T>(GameObject target, PointerEventData eventData, EventFunction<T> functor)
		{
			if (target == null || !target.activeInHierarchy) return false;
			T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.live).ToArray();
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Length > 0;
		}
	}
}
