using UnityEngine;

/// <summary>
/// The salon's shared state: the customer's clips (one instance each, compared by reference), the
/// oil of the curler step, whether items may be dragged, and the colours of the hair colour steps.
/// </summary>
public class HairSalonData
{
    private static HairSalonData s_Instance;

    public static HairSalonData Instance
    {
        get { return s_Instance ?? (s_Instance = new HairSalonData()); }
    }

    public readonly CCAnimationData CA_Salon_Standby01 = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Loop);
    public readonly CCAnimationData CA_Salon_Standby01_Noloop = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Once);
    public readonly CCAnimationData CA_Salon_Look = new CCAnimationData("salon_look", string.Empty, WrapMode.Once);
    public readonly CCAnimationData CA_Salon_Mirror01 = new CCAnimationData("salon_mirror_01", string.Empty, WrapMode.Once);

    public GameObject oil;
    public bool canDrag;

    /// <summary>
    /// The colour of a hair colour number (from 1), as the colour list shows it.
    /// </summary>
    public Color GetChangeColorByIndex(int index)
    {
        Color color = Color.white;
        string[] colors = Game.HairColorData.Instance.ParticleColors;
        if (index >= 1 && index <= colors.Length)
        {
            ColorUtility.TryParseHtmlString("#" + colors[index - 1], out color);
        }
        return color;
    }
}
