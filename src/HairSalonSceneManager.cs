using Game;

/// <summary>
/// The hair salon: the role sits down as the customer in her own hairstyle, and the salon menu
/// (the scene's UI, the customer's control among its parts) slides in once the scene has loaded.
/// Leaving gives her hat and hair back.
/// </summary>
public class HairSalonSceneManager : GameGenericSceneBase
{
    private HairSalonRoleControl m_RoleControl;
    private HairSalonUIControl m_UIControl;

    protected override void initCharacter()
    {
        base.initCharacter();
        m_UIControl = GetComponentInChildren<HairSalonUIControl>();
        m_RoleControl = GetComponentInChildren<HairSalonRoleControl>();
        m_RoleControl.InitCharacter();
        // "hair_002_001" is style 2.
        string hairId = m_CurRole.Dress.GetDressIdsByCategory("hair")[0];
        m_RoleControl.SetHair(int.Parse(hairId.Split('_')[1]), false);
    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        m_UIControl.Show();
    }

    protected override void cleanCharacter()
    {
        m_RoleControl.ResetHair();
        base.cleanCharacter();
    }
}
