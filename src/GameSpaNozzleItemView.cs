using System;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using ZenmeNia;

/// <summary>
/// The spa's tool on the plate. Dragged over the customer's face it works the current step: the
/// cleanser and the mask cream paint the face's detail layer; they, the nose strip and the steam take
/// their own layer off the face (EraseTextures); the needle, then (in a later drag)
/// the swab, take each pimple off its two layers, with the pimple guide showing the pimples left;
/// the concealer and the pouch cream take their layers off the face (the pouch guide shows the
/// sides left); steam and perfume play their particles. A drag that ends with the step done ends
/// the step (SpaNextSignal): all pimples swabbed, or StepPaintCount strokes over the face. The
/// mask step ends when its cucumbers have come off and the tool comes back (Show); the tray comes for
/// them when the cream is done, whether they went on before or after it.
/// </summary>
public class GameSpaNozzleItemView : GameView
{
	private const float MoveTime = 0.2f;
	/// <summary>How near (on the face texture) the tool must come to a pimple.</summary>
	private const float PimpleRadius = 0.08f;
	/// <summary>Frames of strokes over the face that finish a step without pimples.</summary>
	private const int StepPaintCount = SpaData.CleanserPaintCount;

	[Inject]
	public SpaCategorySignal categorySignal { get; set; }
	[Inject]
	public SpaNextSignal nextSignal { get; set; }

	private SpaCategory m_Category = SpaCategory.None;
	private int m_PaintCount;
	private Vector3 m_HomePosition;
	private readonly HashSet<int> m_DragPimples = new HashSet<int> ();

	protected override void AddListeners ()
	{
		base.AddListeners ();
		categorySignal.AddListener (OnCategory);
	}

	protected override void RemoveListeners ()
	{
		categorySignal.RemoveListener (OnCategory);
		base.RemoveListeners ();
	}

	private void OnCategory (SpaCategory category)
	{
		m_Category = category;
		m_PaintCount = 0;
		if (category == SpaCategory.Pimple) {
			SpaData.CharacterControl.InitPimpleData ();
			SpaData.CharacterControl.ShowPimpleGuide (SpaCategory.Pimple);
		} else {
			SpaData.CharacterControl.HidePimpleGuide ();
		}
		if (category == SpaCategory.Pouch)
			SpaData.CharacterControl.ShowPouchGuide ();
		if (category != SpaCategory.None)
			Show ();
	}

	/// <summary>Shrinks the tool away, then onHidden (at once when it is away already).</summary>
	public void Hide (Action onHidden)
	{
		LeanTween.cancel (gameObject);
		if (!gameObject.activeInHierarchy) {
			if (onHidden != null)
				onHidden ();
			return;
		}
		LeanTween.scale (gameObject, Vector3.zero, MoveTime).setOnComplete (() => {
			gameObject.SetActive (false);
			if (onHidden != null)
				onHidden ();
		});
	}

	public void Show ()
	{
		LeanTween.cancel (gameObject);
		gameObject.SetActive (true);
		LeanTween.scale (gameObject, Vector3.one, MoveTime);
		// Back after the mask's cucumbers came off: the mask is done.
		if (m_Category == SpaCategory.Mask && SpaData.Instance.IsCleaserFinished ())
			nextSignal.Dispatch (SpaCategory.Mask);
	}

	/// <summary>The pointer is on the tool (its collider, seen by the UI camera).</summary>
	public bool IsTouch ()
	{
		Collider collider = GetComponent<Collider> ();
		return gameObject.activeInHierarchy && collider != null && CCCollider.IsTouchCollider (TallenorMainController.UICamera, collider);
	}

	public void DragStart ()
	{
		m_HomePosition = transform.position;
		m_DragPimples.Clear ();
	}

	public void OnDrag (Vector2 screenPos)
	{
		transform.position = CCTool.GetScreenToUIWorldPos (screenPos);
		SpaCharacterControl character = SpaData.CharacterControl;
		if (!character.IsTouchFace (screenPos))
			return;
		Vector2 uv = character.HeadCollider.GetColliderHit (screenPos).textureCoord;
		m_PaintCount++;
		// The step's first stroke over the face takes the step's own layer off it.
		if (m_PaintCount == 1 && (m_Category == SpaCategory.Cleanser || m_Category == SpaCategory.Mask || m_Category == SpaCategory.Nosestrip || m_Category == SpaCategory.Steam))
			character.EraseTextures (m_Category);
		switch (m_Category) {
		case SpaCategory.Cleanser:
		case SpaCategory.Mask:
			character.DetailPaintKit.Paint (uv);
			SpaData.Instance.AddCleanser ();
			break;
		case SpaCategory.Pimple:
			WorkPimples (character, uv, screenPos);
			break;
		case SpaCategory.Pouch:
			character.MainPaintKit.Paint (uv);
			SpaData.Instance.m_PouchData.Add (uv.x < 0.5f ? 0 : 1);
			character.ShowPouchGuide ();
			break;
		case SpaCategory.Concealer:
			character.MainPaintKit.Paint (uv);
			SpaData.Instance.m_ConcealerData.Add (uv.x < 0.5f ? 0 : 1);
			break;
		case SpaCategory.Steam:
			if (SpaData.Instance.m_Particle != null)
				SpaData.Instance.m_Particle.ShowSteam (screenPos);
			break;
		case SpaCategory.Perfume:
			if (SpaData.Instance.m_Particle != null)
				SpaData.Instance.m_Particle.ShowPerfume (screenPos);
			break;
		}
	}

	/// <summary>The needle pops a pimple (its Pimple layer); a later drag swabs it (PimpleSwab).</summary>
	private void WorkPimples (SpaCharacterControl character, Vector2 uv, Vector2 screenPos)
	{
		Vector2[] pimples = SpaData.Instance.m_PimplePos;
		for (int i = 0; i < pimples.Length; i++) {
			if (Vector2.Distance (pimples [i], uv) > PimpleRadius || m_DragPimples.Contains (i) || character.ContainsPimpleSwab (i))
				continue;
			m_DragPimples.Add (i);
			SpaCategory layer = character.ContainsPimpleZhen (i) ? SpaCategory.PimpleSwab : SpaCategory.Pimple;
			character.MainPaintKit.SetCurrentCanvasLayer (layer.GetPaintLayer ());
			character.MainPaintKit.Paint (pimples [i]);
			character.MainPaintKit.PaintEnd ();
			if (layer == SpaCategory.PimpleSwab) {
				character.AddPimpleSwab (i);
			} else {
				character.AddPimple (i);
				if (SpaData.Instance.m_Particle != null)
					SpaData.Instance.m_Particle.ShowPimple (screenPos);
			}
		}
		character.ShowPimpleGuide (character.m_PimpleData.Count == pimples.Length ? SpaCategory.PimpleSwab : SpaCategory.Pimple);
	}

	public void DragEnd ()
	{
		transform.position = m_HomePosition;
		SpaCharacterControl character = SpaData.CharacterControl;
		character.MainPaintKit.PaintEnd ();
		character.DetailPaintKit.PaintEnd ();
		if (SpaData.Instance.m_Particle != null) {
			SpaData.Instance.m_Particle.HideSteam ();
			SpaData.Instance.m_Particle.HidePerfume ();
		}
		if (IsStepDone (character))
			nextSignal.Dispatch (m_Category);
		else if (m_Category == SpaCategory.Mask)
			// The cream is done after the cucumbers: the tray comes now.
			FindObjectOfType<SpaMaskControl> ().CheckFaceFinished ();
	}

	private bool IsStepDone (SpaCharacterControl character)
	{
		switch (m_Category) {
		case SpaCategory.None:
		case SpaCategory.Mask:
			return false;
		case SpaCategory.Cleanser:
			return SpaData.Instance.IsCleaserFinished ();
		case SpaCategory.Pimple:
			return character.m_PimpleSwabData.Count == SpaData.Instance.m_PimplePos.Length;
		default:
			return m_PaintCount >= StepPaintCount;
		}
	}
}
