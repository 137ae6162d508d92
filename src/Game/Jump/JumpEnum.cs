/*
 * Enumerations for the jump game: bubble prompts for speed and take-off timing, kinds of failure,
 * finger prompt gestures, play versus replay mode, hill sections, trigger areas and hill sizes.
 * Each enum starts with None at zero.
 */
namespace Game.Jump
{
    public enum BubblePromptId
    {
        None,
        SpeedUp,
        TakeOff,
        Excellent,
        Good,
        TooLate,
        TooEarly,
    }

    public enum FailType
    {
        None,
        LandFailure,
        MissTakingOff,
        FallFront,
        FallBack,
    }

    public enum FingerPromptMode
    {
        None,
        Hold,
        Release,
        Tap,
    }

    public enum GamePlayMode
    {
        None,
        GamePlay,
        Replay,
    }

    public enum HillPartType
    {
        None,
        Slide,
        Fly,
        End,
    }

    public enum HillTriggerAreaType
    {
        None,
        TakingOff,
    }

    public enum HillType
    {
        None,
        Small,
        Middle,
        Large,
    }
}
