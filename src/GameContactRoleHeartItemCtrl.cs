/*
 * One heart segment that covers a 10-point slice of the heart value, chosen by its sibling index;
 * the item at index 2 covers 20 to 30. Init sets the fill immediately. UpdateHeartItem tweens the
 * fill toward a new value and waits until the tween ends.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;
using TabTale;

public class GameContactRoleHeartItemCtrl : GameView
{
	[Inject]public SoundManager soundManager { get; set; }

	[SerializeField]private Image m_Item;

	float mMin;
	float mMax;
	float mItemSpacing = 10;

	float mSpeed = 1.0f;

	public void Init(float pHeart)
	{
		m_Item.fillAmount = 0;
		// Slice bounds come from the position among siblings, so reordering the children changes
		// which range each item shows.
		mMin = transform.GetSiblingIndex() *  mItemSpacing;
		mMax = (transform.GetSiblingIndex() + 1) * mItemSpacing;
		if (pHeart <= mMin)
		{
			m_Item.gameObject.SetActive(false);
		}
		else if (pHeart >= mMax)
		{
			m_Item.gameObject.SetActive(true);
			m_Item.fillAmount = 1.0f;
		}
		else
		{
			// Partial fill inside the slice. For example, 25 gives 25 % 10 / 10 = 0.5.
			var tPro = pHeart % mItemSpacing / mItemSpacing;
			m_Item.gameObject.SetActive(true);
			m_Item.fillAmount = tPro;
		}
	}

	public IEnumerator UpdateHeartItem(float pHeart, float pPreTime)
	{
		var tCurfillAmount = m_Item.fillAmount;
		var tTargetfillAmount = 1.0f;
		if(pHeart <= mMin)
		{
			// Values at or below this slice leave the item unchanged.
			yield break;
		}
		else if(pHeart >= mMax)
		{
			tTargetfillAmount = 1.0f;
		}
		else
		{
			tTargetfillAmount = pHeart % mItemSpacing / mItemSpacing;
		}
		if (tCurfillAmount == tTargetfillAmount) {
			yield break;
		}
		// Time equals fill change × 10 points × seconds per point. For example, a change from 0 to
		// 0.5 at 0.05 s per point takes 0.25 s.
		var tTime = (tTargetfillAmount - tCurfillAmount) * mItemSpacing * pPreTime;
		if (tTime <= 0) 
		{
			// A falling fill gives a non-positive time and is skipped, so items never drain here.
			yield break;
		}

		LeanTween.scale(gameObject , Vector3.one * 1.5f , 0.15f).setLoopPingPong().setRepeat(2);
		m_Item.gameObject.SetActive(true);
		LeanTween.value(tCurfillAmount, tTargetfillAmount, tTime).setOnUpdate((float pAmount)=>
			{
				m_Item.fillAmount = pAmount;
			});
		
		yield return new WaitForSeconds(tTime);

	}

}
