// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): the current EventSystem
// and its selected object, event data and EventTrigger's event type. No pointer raycasts are made.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

		void OnEnable()
		{
			if (current == null) current = this;
		}

		void OnDisable()
		{
			if (current == this) current = null;
		}
	}

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

		public GameObject selectedObject
		{
			get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
			set => m_EventSystem?.SetSelectedGameObject(value);
		}
	}

	public class EventTrigger : MonoBehaviour
	{
		[System.Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }
	}
}
