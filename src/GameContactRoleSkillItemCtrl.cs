using UnityEngine;

/// <summary>
/// One skill star covering 2 levels by sibling index. Index 1 covers 2..4: level 4 or more is full,
/// above 2 is half.
/// </summary>
public class GameContactRoleSkillItemCtrl : MonoBehaviour
{

	[SerializeField]private GameObject m_Empty;
	[SerializeField]private GameObject m_Half;
	[SerializeField]private GameObject m_Full;

	float mSkillIndexSpacing = 2.0f;

	void Awake() 
	{
		m_Half.SetActive(false);
		m_Full.SetActive(false);
	}

	/// <summary>
	/// Only switches states on, except that a full star hides its half. A later call with a lower
	/// level leaves earlier full or half objects active.
	/// </summary>
	public void Init(float pSkillLevel)
	{
		var tMin = transform.GetSiblingIndex() * mSkillIndexSpacing;
		var tMax = (transform.GetSiblingIndex() +  1) * mSkillIndexSpacing;

		if (pSkillLevel >= tMax) 
		{
			m_Full.SetActive(true);
			m_Half.SetActive(false);
		}
		else if (pSkillLevel > tMin)
		{
			m_Half.SetActive(true);
		}
	}
}
