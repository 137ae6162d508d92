/// <summary>
/// Shared enumerations: shader transparency level, named colours, store types, ranking button
/// category, social network, and left or right story prefab.
/// </summary>
public enum CCShaderType
{
    Transparent_Non,
    Transparent_Half,
    Transparent_All,
}

public enum Colors
{
    aqua,
    black,
    blue,
    brown,
    cyan,
    darkblue,
    fuchsia,
    green,
    grey,
    lightblue,
    lime,
    magenta,
    maroon,
    navy,
    olive,
    purple,
    red,
    silver,
    teal,
    white,
    yellow,
}

public enum FlurryStoreType
{
    Main,
    Mini,
    Specialoffer,
    NoStar,
}

public enum RankButtonCategory
{
    Gymnast,
    Country,
    /// <summary>
    /// None is declared last, so its value is 2 and Gymnast is the zero default.
    /// </summary>
    None,
}

public enum SocialNetwork
{
    /// <summary>
    /// NoNetwork is 0, so it is the default SocialNetwork.
    /// </summary>
    NoNetwork,
    Facebook,
    GameCenter,
    PlayServices,
}

public enum StoryPerfabType
{
    Left,
    Right,
}
