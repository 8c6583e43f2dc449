// Stands in for the UI extensions' paged scroll view (UnityEngine.UI.Extensions.HorizontalScrollSnap):
// pages are its children; GoToScreen is what a swipe does (the host's
// `tap HorizontalScrollSnap.GoToScreen N`), raising the three page events. Nothing moves on screen.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		[Serializable] public class SelectionChangeStartEvent : UnityEvent { }
		[Serializable] public class SelectionPageChangedEvent : UnityEvent<int> { }
		[Serializable] public class SelectionChangeEndEvent : UnityEvent<int> { }

		public int StartingScreen;
		public GameObject[] ChildObjects = new GameObject[0];
		public SelectionChangeStartEvent OnSelectionChangeStartEvent = new SelectionChangeStartEvent();
		public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();
		public SelectionChangeEndEvent OnSelectionChangeEndEvent = new SelectionChangeEndEvent();

		public int CurrentPage { get; private set; }

		/// <summary>Shows StartingScreen without raising the page events.</summary>
		void Start()
		{
			CurrentPage = StartingScreen;
		}

		public void AddChild(GameObject GO)
		{
			GO.transform.SetParent(transform);
			Array.Resize(ref ChildObjects, ChildObjects.Length + 1);
			ChildObjects[ChildObjects.Length - 1] = GO;
		}

		/// <summary>Moves to a page that exists: change start, page changed, change end.</summary>
		public void GoToScreen(int screenIndex)
		{
			if (screenIndex < 0 || screenIndex >= ChildObjects.Length) return;
			OnSelectionChangeStartEvent.Invoke();
			CurrentPage = screenIndex;
			OnSelectionPageChangedEvent.Invoke(screenIndex);
			OnSelectionChangeEndEvent.Invoke(screenIndex);
		}
	}
}
