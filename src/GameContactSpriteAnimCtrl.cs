/*
 * Plays a flip-book animation followed by a check mark. Start resets the images and shows the
 * first frame. PlayAnim turns on the mask, waits 0.5 s, steps through the frames at
 * m_PreSpirteTime each, then hides the frame image, shows the green image and fills the V over 0.5
 * s, and hides the root 0.85 s later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using ZenmeNia;
using TabTale;

public class GameContactSpriteAnimCtrl : GameView
{
	[Inject]public SoundManager soundManager { get; set; }

	[SerializeField]private Sprite[] m_AnimSprite;
	[SerializeField]private Image m_AnimImage;
	[SerializeField]private Image m_MaskImage;

	[SerializeField]private Image m_GreenImage;
	[SerializeField]private Image m_WhiteImage;
	[SerializeField]private Image m_VImage;
	[SerializeField]private GameObject m_Root;

	[SerializeField]private float m_PreSpirteTime = 0.25f;

	void Start()
	{
		InitImage();
		m_MaskImage.enabled = false;
		if (m_AnimSprite.Length > 0) 
		{
			m_AnimImage.sprite = m_AnimSprite[0];
		}
	}
	public IEnumerator PlayAnim()
	{
		InitImage();
		// The mask stays enabled for the whole sequence and is disabled at the end.
		m_MaskImage.enabled = true;
		yield return new WaitForSeconds(0.5f);
		var tCount = m_AnimSprite.Length;
		var tTimes = 0;
		m_AnimImage.SetImageOpacity(1.0f);
		m_Root.SetActive(true);
		// Total frame time is count × interval. For example, 8 frames at 0.25 s take 2 s, making
		// the whole sequence about 3.35 s.
		while (tTimes < tCount) 
		{
			m_AnimImage.sprite = m_AnimSprite[tTimes];
			tTimes++;
			yield return new WaitForSeconds(m_PreSpirteTime);
		}

		m_AnimImage.SetImageOpacity(0.0f);
		m_GreenImage.enabled = true;


		m_VImage.enabled = true;
		LeanTween.value(m_VImage.gameObject, (tPro)=>m_VImage.fillAmount = tPro , 0 ,1 , 0.5f);

		// The 0.85 s wait covers the 0.5 s V fill before the root is hidden.
		yield return new WaitForSeconds(0.85f);

		m_Root.SetActive(false);
		m_MaskImage.enabled = false;
	}

	/// <summary>
	/// Resets the images so each play starts with the V hidden and empty.
	/// </summary>
	void InitImage()
	{
		m_GreenImage.enabled = false;
		m_GreenImage.fillAmount = 1.0f;
		m_WhiteImage.enabled = false;
		m_WhiteImage.fillAmount = 0;
		m_WhiteImage.transform.localScale = Vector3.one * 0.8f;
		m_VImage.enabled = false;
		m_VImage.fillAmount = 0;
	}

}
