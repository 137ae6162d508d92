using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenmeNia;

/// <summary>
/// Speech bubble that follows a card and hides itself after 3 s or when tapped.
/// </summary>
public class GameTalkBoxControl : TallenorUINormalButton
{
	public bool getRootActive{
		get{ return m_Root.activeSelf;}
	}

	[SerializeField]private GameObject m_Root;
	[SerializeField]private Text m_TalkText;

	Transform mFollowTrans;
	bool mCanFollow;

	Coroutine mShow;
	Coroutine mHide;

	protected override void OnClick()
	{
		base.OnClick();
		Hide();
	}

	/// <summary>
	/// A new Show cancels the pending one; the old text is hidden first.
	/// </summary>
	public void Show(GameContactRoleItem pRoleButton , string pText)
	{
		if (mShow != null) 
		{
			StopCoroutine(mShow);
			mShow = null;
		}
		mShow = StartCoroutine(ShowRoleTalkBox(pRoleButton, pText));
	}

	public void Hide()
	{
		// Only one hide runs at a time, and only while the root is shown; mHide is cleared once the
		// root is inactive.
		if (mHide == null && m_Root.activeSelf) 
		{
			mHide = StartCoroutine(HideRoleTalkBox());
		}
	}


	public bool isHiding{ get; set; }

	IEnumerator ShowRoleTalkBox(GameContactRoleItem pRoleButton , string pText)
	{
		Hide();
		// Waits until the previous bubble has fully hidden before reusing m_Root.
		yield return new WaitUntil(()=>mHide == null);
		m_TalkText.text = pText;
		LeanTween.moveLocal(m_Root , Vector3.one , 0.3f);
		yield return new WaitForEndOfFrame();
		m_Root.SetActive(true);

		mFollowTrans = pRoleButton.transform;
		mCanFollow = true;
		yield return new WaitForSeconds(3.0f);
		Hide();
	}

	IEnumerator  HideRoleTalkBox()
	{
		// Returns at once when already hidden; Hide does not start it then, so mHide stays null.
		if(m_Root.activeSelf == false)
		{
			yield break;
		}

		LeanTween.cancel(m_Root);
		var tDis = m_Root.transform.localPosition.x;
		// Slide-back duration scales with the x distance. E.g. x = 5 gives 0.5 s.
		LeanTween.moveLocal(m_Root , Vector3.zero , tDis * 0.1f).onComplete = ()=>
		{
            mCanFollow = false;
            m_Root.SetActive(false);
		};
			
		yield return new WaitUntil(()=>m_Root.activeSelf == false);
		mHide = null;
	}

	void Update()
	{
		if(mCanFollow)
		{
			// Follows in world space each frame until hidden.
			transform.position = mFollowTrans.transform.position;
		}
	}
}
