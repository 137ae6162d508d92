using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// The spa's shared state for one visit: the step order, the customer's control and clips, the
/// pimple places, and how far the painting steps have gone (cleanser or mask cream, concealer and
/// pouch areas). The spa scene makes a new one when it starts.
/// </summary>
public class SpaData
{
	/// <summary>Frames of strokes over the face that finish the cleanser (and the mask cream).</summary>
	public const int CleanserPaintCount = 5;

	private static SpaData s_Instance;

	public static SpaData Instance {
		get {
			if (s_Instance == null)
				s_Instance = new SpaData ();
			return s_Instance;
		}
	}

	public static SpaCharacterControl CharacterControl;

	/// <summary>Starts a new visit.</summary>
	public static void Reset (SpaCharacterControl characterControl)
	{
		s_Instance = new SpaData ();
		CharacterControl = characterControl;
	}

	public static SpaCategory[] GetCategory ()
	{
		return new SpaCategory[] {
			SpaCategory.Cleanser, SpaCategory.Mask, SpaCategory.Pimple, SpaCategory.Nosestrip,
			SpaCategory.Steam, SpaCategory.Pouch, SpaCategory.Concealer, SpaCategory.Perfume
		};
	}

	public bool canDrag = true;
	public bool isPasteMask = false;
	public SpaParticleControl m_Particle;
	public SpaAreaData m_PouchData = new SpaAreaData ();
	public SpaAreaData m_ConcealerData = new SpaAreaData ();

	/// <summary>Where the pimples are on the face texture (0..1).</summary>
	public Vector2[] m_PimplePos = new Vector2[] {
		new Vector2 (0.35f, 0.55f), new Vector2 (0.65f, 0.55f), new Vector2 (0.5f, 0.35f)
	};

	public readonly CCAnimationData CA_Spa_Standby = new CCAnimationData ("spa_standby", "", WrapMode.Loop);
	public readonly CCAnimationData CA_Spa_OpenEyes = new CCAnimationData ("spa_openeyes", "", WrapMode.Once);
	public readonly CCAnimationData CA_Spa_CloseEyes = new CCAnimationData ("spa_closeeyes", "", WrapMode.Once);

	private int m_CleanserCount;

	public void InitCleanserData ()
	{
		m_CleanserCount = 0;
	}

	/// <summary>The mask is pasted again from the start: no cucumber is on yet.</summary>
	public void InitMaskData ()
	{
		isPasteMask = false;
	}

	public void AddCleanser ()
	{
		m_CleanserCount++;
	}

	public bool IsCleaserFinished ()
	{
		return m_CleanserCount >= CleanserPaintCount;
	}
}

/// <summary>
/// The sides of the face (0 left, 1 right) that a painting step has worked; the step's guide hides
/// their icons.
/// </summary>
public class SpaAreaData
{
	public List<int> m_FinishedData = new List<int> ();

	public void Add (int area)
	{
		if (!m_FinishedData.Contains (area))
			m_FinishedData.Add (area);
	}

	public void Clear ()
	{
		m_FinishedData.Clear ();
	}
}
