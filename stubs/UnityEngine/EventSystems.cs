// Stand-in for Unity's engine: UnityEngine.EventSystems (EventSystem, PointerEventData, ExecuteEvents).
using System.Linq;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public class EventSystem : Behaviour
	{
		static EventSystem instance;
		/// <summary>Made on first use.</summary>
		public static EventSystem current
		{
			get
			{
				if (instance == null) { GameObject g = new GameObject("EventSystem"); Object.DontDestroyOnLoad(g); instance = g.AddComponent<EventSystem>(); }
				return instance;
			}
			set { instance = value; }
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);

		/// <summary>Calls the handler on each active component of the target that implements T.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			T[] handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Length > 0;
		}
	}
}
