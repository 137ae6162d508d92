using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
	/// <summary>
	/// Hands a press on its object to onDown (added to the object on first use).
	/// </summary>
	public class EventTriggerListener : MonoBehaviour, IPointerDownHandler
	{
		public delegate void VoidDelegate(GameObject go);

		public VoidDelegate onDown;

		public static EventTriggerListener Get(GameObject go)
		{
			EventTriggerListener tListener = go.GetComponent<EventTriggerListener>();
			return tListener != null ? tListener : go.AddComponent<EventTriggerListener>();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (onDown != null) {
				onDown(gameObject);
			}
		}
	}
}
