namespace Game.Jump
{
    /// <summary>
    /// The role's run states in their order along a jump. Ready is the state before the first
    /// switch.
    /// </summary>
    public enum RoleStatus
    {
        None,
        Ready,
        Preparing,
        RunStarting,
        Running,
        PreparingTakingOff,
        TakingOff,
        MissingTakeOff,
        Flying,
        Falling,
        Landing,
        Ending,
        End,
    }

    /// <summary>
    /// The tutorial steps. AllInPlay stands for every step of a run: once it is finished, so is
    /// each step.
    /// </summary>
    public enum IntroId
    {
        None,
        AllInPlay,
        Run,
        SpeedUp,
        TakeOff,
        Balance,
    }

    public enum ScreenTextPromptId
    {
        None,
        TapToRun,
        HoldToSpeedUp,
        TapToTakeOff,
        HoldToBalance,
    }
}
