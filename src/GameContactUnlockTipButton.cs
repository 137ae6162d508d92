/*
 * On registration, destroys itself unless some role in the record has hadActivity set. Otherwise
 * it pulses its scale between 1 and 1.1 with no end, pausing while pressed.
 */
using UnityEngine;
using ZenmeNia;

public class GameContactUnlockTipButton : TallenorUINormalButton
{
	bool mHadNewUnlock;

	protected override void OnRegister()
	{
		base.OnRegister();
		Init();
	}

	protected override void OnUnRegister()
	{
		base.OnUnRegister();
	}

	void CheckHadNewUnlock()
	{
		var tList = GameContactData.Instance.recordModel.RoleList;
		// Find returns the first matching role, or null when none match, which leaves the flag
		// false.
		var tRole = tList.Find((ContactRoleData role)=>role.hadActivity == true);
		if (tRole != null) 
		{
			mHadNewUnlock = true;
		}
	}

	void Init()
	{
		CheckHadNewUnlock();
		if (!mHadNewUnlock) 
		{
			// With no match, the button removes its whole object and never animates.
			Destroy(gameObject);
			return;	
		}
		PlayAnim();
	}


	void PlayAnim()
	{
		LeanTween.scale(gameObject , Vector3.one * 1.1f , 1.0f).setLoopPingPong().setRepeat(int.MaxValue);
	}

	protected override void OnButtonPress(bool press)
	{
		base.OnButtonPress(press);
		// Pulse stops at rest size while held and restarts on release.
		if (press) 
		{
			LeanTween.cancel(gameObject);
			transform.localScale = Vector3.one;
		}
		else
		{
			PlayAnim();
		}
	}

	
}
