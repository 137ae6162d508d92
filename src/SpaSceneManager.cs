using UnityEngine;
using Game;
using ZenmeNia;

/// <summary>
/// The spa scene: a new visit (SpaData), the customer (SpaCharacterControl) and the step flow
/// (SpaCategoryControl), which starts at the cleanser.
/// </summary>
public class SpaSceneManager : GameGenericSceneBase
{
	[SerializeField]
	private SpaCharacterControl m_CharacterControl;
	[SerializeField]
	private SpaCategoryControl m_CategoryControl;

	protected override void initScene ()
	{
		base.initScene ();
		SpaData.Reset (m_CharacterControl);
	}

	protected override void initCharacter ()
	{
		base.initCharacter ();
		Pair<GameRoleID, string> mainRole = gameGlobalData.MainRoleNames [0];
		m_CharacterControl.Init (mainRole.Second, mainRole.First);
		m_CategoryControl.InitCategory ();
	}
}
