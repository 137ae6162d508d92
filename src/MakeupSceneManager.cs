using Game;
using UnityEngine;

/// <summary>
/// The make-up scene: the role sits in front of the mirror, and the make-up tabs and wheel come in
/// once the scene has loaded.
/// </summary>
public class MakeupSceneManager : GameGenericSceneBase
{
    [SerializeField]
    private GameMakeupUIControl m_UIControl;

    protected override void initCharacter()
    {
        base.initCharacter();
        m_CurRole.gameObject.SetActive(true);
    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        m_UIControl.Init();
    }
}
