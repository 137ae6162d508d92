using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

/// <summary>
/// A cucumber of the mask step: dropped on the face it stays there (pasted); once the tray is in
/// (PrepareRemove), dropped on its tray place it is removed. Any other drop sends it back.
/// </summary>
public class SpaPasteButton : TallenorUIDragButton
{
	public Action<SpaPasteButton> onPasteFinished;
	public Action<SpaPasteButton> onRemoveFinished;

	private const float RemoveDistance = 100;

	private bool m_Pasted;
	private Transform m_RemoveTarget;

	public void PrepareRemove (Transform target)
	{
		m_RemoveTarget = target;
	}

	/// <summary>The drop is within RemoveDistance pixels of the tray place.</summary>
	private bool IsOnTarget (Vector2 screenPos)
	{
		Camera camera = TallenorMainController.UICamera;
		Vector3 target = m_RemoveTarget.position;
		Vector2 targetScreen = camera != null ? (Vector2)camera.WorldToScreenPoint (target) : (Vector2)target;
		return Vector2.Distance (targetScreen, screenPos) <= RemoveDistance;
	}

	protected override void OnCCDragEnd (PointerEventData eventData)
	{
		if (!m_Pasted && SpaData.CharacterControl.IsTouchFace (eventData.position)) {
			m_InDrag = false;
			m_Pasted = true;
			SpaData.Instance.isPasteMask = true;
			SpaData.Instance.canDrag = false;
			SpaData.CharacterControl.SetEyeOpenEnable (false);
			if (onPasteFinished != null)
				onPasteFinished (this);
		} else if (m_Pasted && m_RemoveTarget != null && IsOnTarget (eventData.position)) {
			m_InDrag = false;
			m_Pasted = false;
			m_DragTrans.SetParent (m_RemoveTarget, false);
			m_DragTrans.localPosition = Vector3.zero;
			m_RemoveTarget = null;
			if (onRemoveFinished != null)
				onRemoveFinished (this);
		} else {
			base.OnCCDragEnd (eventData);
		}
	}
}
