/// <summary>
/// 玩家设置的Key
/// </summary>
public class PlayerKey
{

#region StoreKey
    //美甲
    public const string Store_NoInternet = "Store_NoInternet";


    /// <summary>
    /// Paired with button_category_focus below; the two paths differ only in the final normal or
    /// focus segment.
    /// </summary>
    public const string button_category_normal = "Category/btn_item_normal";

    public const string button_category_focus = "Category/btn_item_focus";
    
    /// <summary>
    /// The two particle paths share one folder and differ only in their numeric suffix.
    /// </summary>
    public const string Nailsalon_Particle_001 = "particle/Particle_nail_star_001";

    public const string Nailsalon_Particle_002 = "particle/Particle_nail_star_002";

    public const string GameAudioType_Nail_Remove = "button_click_07";
    #endregion
}
