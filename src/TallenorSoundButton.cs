/*
 * When the location-closed signal fires, waits until the end of the frame and then calls OnClick
 * twice. The listener is added and removed together with the base listeners.
 */
using UnityEngine;
using System.Collections;

using ZenmeNia;
using TabTale;
using TabTale.Publishing;

public class TallenorSoundButton : TallenorScoundButton
{


	[Inject]public LocationClosedSignal locationClosedSignal{ get; set; }
	bool change;

	protected override void AddListeners()
	{
		base.AddListeners();
		locationClosedSignal.AddListener(UpdateSpriteNew);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		locationClosedSignal.RemoveListener(UpdateSpriteNew);
	}
		
	void UpdateSpriteNew(LocationResult locationResult)
	{
		StartCoroutine(DelayUpdate());

	}

	IEnumerator DelayUpdate()
	{
		// Delays the clicks to the end of the frame in which the signal arrived.
		yield return new WaitForEndOfFrame();
		change = true;
		OnClick();
		OnClick();
	}
}
