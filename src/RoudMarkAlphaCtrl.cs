using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// A round page mark under the contacts' card list: full while its card is the one the list has
/// snapped to, faint otherwise.
/// </summary>
public class RoudMarkAlphaCtrl : MonoBehaviour
{
	[SerializeField] private Image m_Image;
	private int mIndex;

	public static RoudMarkAlphaCtrl Create(Transform pParent)
	{
		return TallenorLoad.Instantiate<RoudMarkAlphaCtrl>("RoudMark", pParent);
	}

	public void InitInfo(int pIndex, ScrollSnap pSnap)
	{
		mIndex = pIndex;
		pSnap.onRelease.AddListener(OnRelease);
	}

	private void OnRelease(int pIndex)
	{
		CCTool.SetImageOpacity(m_Image, pIndex == mIndex ? 1f : 0.4f);
	}
}
