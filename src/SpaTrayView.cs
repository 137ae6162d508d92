using System;
using UnityEngine;

/// <summary>
/// The tray that the cucumbers go back to; its children are the cucumbers' places.
/// </summary>
public class SpaTrayView : MonoBehaviour
{
	private const float MoveTime = 0.3f;

	public void Show (Action onShown)
	{
		transform.localScale = Vector3.zero;
		gameObject.SetActive (true);
		LeanTween.scale (gameObject, Vector3.one, MoveTime).setOnComplete (() => {
			if (onShown != null)
				onShown ();
		});
	}

	public void Hide (Action onHidden)
	{
		LeanTween.scale (gameObject, Vector3.zero, MoveTime).setOnComplete (() => {
			gameObject.SetActive (false);
			if (onHidden != null)
				onHidden ();
		});
	}

	public Transform GetIconPosTrans (int index)
	{
		return transform.GetChild (index);
	}
}
