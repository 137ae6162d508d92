/// <summary>
/// Runner-mode enums: control scheme, tutorial guide gestures, jump direction, obstacle kinds,
/// lanes, track themes and tutorial progress.
/// </summary>
public enum ControlType
{
    /// <summary>
    /// Drag is -1 and Swip is 1, so neither one is the zero default.
    /// </summary>
    Drag = -1,
    Swip = 1,
}

public enum GuideType
{
    None,
    Left,
    Right,
    Jump,
    Slide,
}

public enum JumpType
{
    None,
    Down,
    Up,
}

public enum ObstacleType
{
    None,
    Slide,
    Jump,
    Hide,
    Coin,
    Prop,
}

/// <summary>
/// Lanes are numbered from Center at 0, negative to the left and positive to the right, so adding
/// or subtracting one moves one lane. None at -3 lies outside the lane range.
/// </summary>
public enum RaceTrack
{
    None = -3,
    LeftMost = -2,
    Left = -1,
    Center = 0,
    Right = 1,
    RightMost = 2,
}

public enum TrackType
{
    None,
    Rocky,
    Village,
    Forest,
}

public enum TutorialProgress
{
    None,
    Tutorial1,
    Tutorial2,
}
