/// <summary>
/// Face and skin features that shaping can change, with None as zero.
/// </summary>
public enum ShapingCategory
{
    None,
    Eye,
    Face,
    Mouth,
    Nose,
    Skin,
    Eyebrow,
    Eyecolor,
};
