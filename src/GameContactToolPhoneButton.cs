/*
 * A phone tool button that shows a tip and wobbles while the contact data reports a new unlock.
 * ShowAnimAndSound sets both from that check. StopAnimAndSound cancels the wobble, eases it back
 * to rest and hides the tip. A click stops everything before the base click runs.
 */
using UnityEngine;
using UnityEngine.UI;

using ZenmeNia;
using Game;

public class GameContactToolPhoneButton : TallenorUINormalButton
{
	[Inject]public GameRecordStateModel recordStateModel{ get; set; }

	[SerializeField]private GameObject m_TipGameObject;
    [SerializeField]private GameObject m_AnimGameObject;

	protected override void AddListeners()
	{
		base.AddListeners();
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
	}

    public void ShowAnimAndSound()
    {
		var tShowNewTag = GameContactData.Instance.HadNewUnLock();
		m_TipGameObject.SetActive(tShowNewTag);


		// Cancels first, so repeated calls do not stack rotations and a cleared unlock also stops
		// the wobble.
		LeanTween.cancel(m_AnimGameObject);
	
        if (tShowNewTag)
        {
            m_AnimGameObject.transform.localEulerAngles = new Vector3(0, 0, 5);
			// Starts at +5 degrees and ping-pongs to -5 every 0.5 s, with a repeat count large
			// enough that it effectively never ends.
			LeanTween.rotateZ(m_AnimGameObject, -5, 0.5f).setRepeat(int.MaxValue).setLoopPingPong();

		}

    }

	public void StopAnimAndSound()
	{
		LeanTween.cancel(m_AnimGameObject);
		// Eases back to 0 degrees over 0.1 s after the cancel.
		LeanTween.rotateZ(m_AnimGameObject, 0, 0.1f);
		m_TipGameObject.SetActive(false);
	}

	protected override void OnClick()
	{
		StopAnimAndSound();
		base.OnClick();
	}

	private void OnRankPopupClose()
	{
		ShowAnimAndSound();
	}
}
