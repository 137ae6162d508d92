using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;

/// <summary>
/// One row (or the background) of the age wheel: passes its clicks and drags on to the age gate,
/// and holds the age the row stands for (-1 for the "--" row).
/// </summary>
public class GameAgeGateDragView : DragItem, IPointerClickHandler
{
	public int targetAge;

	public readonly Signal<GameObject> onClickSignal = new Signal<GameObject>();

	public void OnPointerClick(PointerEventData eventData)
	{
		onClickSignal.Dispatch(gameObject);
	}
}
