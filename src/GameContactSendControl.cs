/*
 * Plays a three-part growing animation by widening three images from zero width in turn. Start
 * collapses all three widths. PlayAnim waits 0.5 s, then grows the widths to 68, 106 and 140, each
 * over 1 s and each started when the previous one completes.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using TabTale;

public class GameContactSendControl : GameView
{
	[SerializeField]private RectTransform m_Img001;
	[SerializeField]private RectTransform m_Img002;
	[SerializeField]private RectTransform m_Img003;

	protected override void Start()
	{
		base.Start();
		m_Img001.SetSize(new Vector2(0 , m_Img001.GetSize().y ));
		// All three images keep the first image's height.
		m_Img002.SetSize(new Vector2(0 ,  m_Img001.GetSize().y ));
		m_Img003.SetSize(new Vector2(0 ,m_Img001.GetSize().y ));
	}

	public IEnumerator PlayAnim()
	{
		yield return new WaitForSeconds(0.5f);
		LeanTween.value(m_Img001.gameObject  , (val)=>m_Img001.SetSize(new Vector2(val , m_Img001.GetSize().y)) , 0 ,68 ,1.0f).setOnComplete(()=>
			{
				LeanTween.value(m_Img002.gameObject  , (val)=>m_Img002.SetSize(new Vector2(val , m_Img002.GetSize().y)) , 0 ,106 ,1.0f).setOnComplete(()=>
				{
					LeanTween.value(m_Img003.gameObject  , (val)=>m_Img003.SetSize(new Vector2(val , m_Img003.GetSize().y)) , 0 ,140 ,1.0f);
				});
			});


		// The chained tweens take 3 s in total, so the caller resumes about when the last width
		// finishes, 3.5 s after the start.
		yield return new WaitForSeconds(3.0f);
	}

}
