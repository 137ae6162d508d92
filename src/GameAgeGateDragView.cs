using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;

/// <summary>
/// One row (or the background) of the age wheel: passes its clicks and drags on to the age gate,
/// and holds the age the row stands for (-1 for the "--" row).
/// </summary>
public class GameAgeGateDragView : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public int targetAge;

	public readonly Signal<GameObject> onClickSignal = new Signal<GameObject>();
	public readonly Signal<PointerEventData> onBeginDragSignal = new Signal<PointerEventData>();
	public readonly Signal<PointerEventData> onDragSignal = new Signal<PointerEventData>();
	public readonly Signal<PointerEventData> onEndDragSignal = new Signal<PointerEventData>();

	public void OnPointerClick(PointerEventData eventData)
	{
		onClickSignal.Dispatch(gameObject);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		onBeginDragSignal.Dispatch(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		onDragSignal.Dispatch(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		onEndDragSignal.Dispatch(eventData);
	}
}
