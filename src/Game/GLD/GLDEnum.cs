/*
 * Timer IDs and jump outcomes: valid, poor balance or failed take-off.
 */
namespace Game.GLD
{
    public enum GLDTimerID
    {
        None,
        DailyGift,
    }

    public enum JumpResultType
    {
        Valid,
        PoorBalance,
        TakeOffFail,
    }
}
