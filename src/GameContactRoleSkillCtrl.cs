/*
 * Passes one skill level to each star item beneath it. The items are found once, including
 * inactive children, and cached for later calls.
 */
using UnityEngine;

public class GameContactRoleSkillCtrl : MonoBehaviour
{
	GameContactRoleSkillItemCtrl[] mContrls;
	public void Init(float pSkillLevel)
	{
		if (mContrls == null) 
		{
			mContrls = transform.GetComponentsInChildren<GameContactRoleSkillItemCtrl>(true);
		}

		if (mContrls != null) 
		{
			for (int i = 0; i < mContrls.Length; i++) 
			{
				mContrls[i].Init(pSkillLevel);
			}
		}
	}
}
