/*
 * Instantiates the gift grid prefab and adds gift cards under its GridLayoutGroup, which arranges
 * them; GameContactGiftItem.Create sets up each card fully.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactGiftItemGrid : GameView
{
	[SerializeField]
	private GridLayoutGroup m_Grid;

	public static GameContactGiftItemGrid Create(Transform pParent)
	{
		return TallenorLoad.Instantiate<GameContactGiftItemGrid>("GameContactGiftItemGrid", pParent);
	}

	public void AddGiftItem(ContactGiftData pGiftData)
	{
		GameContactGiftItem.Create(pGiftData, m_Grid.transform);
	}

}
