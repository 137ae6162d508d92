/// <summary>
/// Dance game state and difficulty, each with None at -1, so 0 is a real value.
/// </summary>
public enum DanceGameState
{
    None = -1,
    Start = 0,
    Stop = 1,
    Over = 2,
}

public enum DanceGrade
{
    None = -1,
    Easy = 0,
    Normal = 1,
    Hard = 2,
}
