/*
 * Shows a role's heart value on a 0 to 100 scale as a fill bar and "n/100" text, and animates
 * changes to it. Init sets the display directly. UpdateHeart first plays a burst of heart effects,
 * then pulses the icon and tweens the bar. UpdateHeartNew skips the burst. mCurHeart holds the
 * last value shown, and each tween starts from it.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;
using System;
using TabTale;
using System.Collections.Generic;

public class GameContactRoleHeartCtrl : GameView
{
	[Inject]public SoundManager soundManager { get; set; }

	[SerializeField]private Transform m_EffectStartTrans;
	[SerializeField]private Transform m_EffectMiddleTrans;
	[SerializeField]private Transform m_EffectEndTrans;
	[SerializeField]private GameObject m_HeartEffectGameObject;
	[SerializeField]private GameObject m_HeartIconGameObject;

	[SerializeField]private Image m_HeartProcressImage;
	[SerializeField]private Text m_HeartProcressText;


	GameContactRoleHeartItemCtrl[] mHeartItemCtrls;
	/// <summary>
	/// Last heart value shown. Also the start value for the next tween.
	/// </summary>
	float mCurHeart = 0;

	public void Init(float pHeart)
	{
		if (mHeartItemCtrls == null)
		{
			mHeartItemCtrls = GetComponentsInChildren<GameContactRoleHeartItemCtrl>(true);
		}

		// For example, a heart value of 45 gives fillAmount 0.45 and the text "45/100".
		m_HeartProcressImage.fillAmount = pHeart / 100;
		m_HeartProcressText.text = string.Format("{0}/{1}",pHeart , 100);
		mCurHeart = pHeart;
	}

	public IEnumerator UpdateHeartNew(float pHeart)
	{
		// Pulses the icon up to 1.5x over 0.2 s and back down.
		LeanTween.scale(m_HeartIconGameObject, Vector3.one * 1.5f, 0.2f).setLoopPingPong().setRepeat(2);

		yield return ProcressUpNew(pHeart);
	}

	public IEnumerator UpdateHeart(float pHeart)
	{	
		yield return ShowEffect();

		LeanTween.scale(m_HeartIconGameObject, Vector3.one * 1.5f, 0.2f).setLoopPingPong().setRepeat(2);

		yield return ProcressUpNew(pHeart);
	}


	IEnumerator ProcressUpNew(float pHeart)
	{
		// When the value is unchanged there is no tween and no update.
		if (pHeart == mCurHeart) 
		{
			yield break;	
		}
		var tOriginHeart = mCurHeart;
		// Stored before the tween runs, so a call made during the tween starts from the new
		// target. The coroutine returns at once and does not wait out the 0.3 s.
		mCurHeart = pHeart;
		LeanTween.value(m_HeartIconGameObject, tOriginHeart, pHeart, 0.3f).setOnUpdate((float val)=>
			{
				m_HeartProcressImage.fillAmount = val / 100;
				// The text is rounded during the tween. For example, 44.6 shows as "45/100".
				m_HeartProcressText.text = string.Format("{0}/{1}",Mathf.RoundToInt(val) , 100);
			}
		);
	}


	IEnumerator ProcressUp(float pHeart)
	{
		var tDis = pHeart - mCurHeart;
		// Only rises are animated; an equal or lower value returns at once.
		if (tDis <= 0)
		{
			yield break;
		}
		mCurHeart = pHeart;
		var tAllTime = 1.0f;
		// Seconds per heart point over a one-second total. A rise of 20 gives 0.05, which each
		// item multiplies by its own share of the rise.
		var tPre = tAllTime / tDis;
		var tCount = mHeartItemCtrls.Length;
		var tTimes = 0;
		while (tTimes < tCount) 
		{
			// Items fill one after another, each waiting for its own tween.
			yield return StartCoroutine(mHeartItemCtrls[tTimes].UpdateHeartItem(pHeart , tPre));
			tTimes++;
			yield return new WaitForEndOfFrame();
		}

	}

	IEnumerator ShowEffect(){
		// The integer Range excludes its upper bound, so 5 to 9 effects spawn, 0.1 s apart.
		var tEffectNumber = UnityEngine.Random.Range( 5 ,  10);
		var tEffectGameObject = new List<GameObject>();
		while (tEffectNumber > 0) 
		{
			tEffectNumber--;

			tEffectGameObject.Add(CreateEffectGameObject());

			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1.0f);

		// After a one-second hold, each effect flies to the end point and shrinks over 0.4 to 0.7
		// s, then is destroyed.
		tEffectGameObject.ForEach((GameObject effect) => 
			{
				var tDuration = UnityEngine.Random.Range(0.4f , 0.7f);
				LeanTween.moveLocal(effect , m_EffectEndTrans.localPosition , tDuration).setEase(LeanTweenType.easeInQuad);
				LeanTween.scale(effect , Vector3.zero , tDuration).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>
					Destroy(effect));
			});
		// Waits only 0.5 s, so the bar tween can begin while some effects are still flying.
		yield return new WaitForSeconds(0.5f);
	}

	GameObject CreateEffectGameObject(){
		var tEffect = TallenorLoad.InstantiateOrCreate(m_HeartEffectGameObject , m_EffectStartTrans.parent , TallenorLoad.TransStayOption.Non);
		tEffect.transform.localScale = Vector3.zero;
		Vector2 tCirclePos = UnityEngine.Random.insideUnitCircle * 50;
		// A point within radius 50 is floored and doubled, giving a spread of about ±100 in steps
		// of 2. For example, (12.7, -3.2) becomes (24, -8), then (174, 242) after the offset is
		// added.
		tCirclePos.x = Mathf.FloorToInt(tCirclePos.x) * 2.0f;
		tCirclePos.y = Mathf.FloorToInt(tCirclePos.y) * 2.0f;
		tCirclePos.x += 150;
		tCirclePos.y += 250;
		tEffect.transform.localPosition = tCirclePos;
		// Grows from zero to 1.7 to 2.0x with an overshoot over 0.5 s.
		LeanTween.scale(tEffect , Vector3.one * UnityEngine.Random.Range(1.7f , 2.0f) , 0.5f).setEase(LeanTweenType.easeOutBack);
		return tEffect;
	}

}
