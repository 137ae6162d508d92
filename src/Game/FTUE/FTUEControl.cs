namespace Game.FTUE
{
    /// <summary>
    /// The first-time flow as code in the Game namespace names it; the marks are the ones of
    /// FTUE.FTUEControl (kept in the record), so either can be injected.
    /// </summary>
    public class FTUEControl : global::FTUE.FTUEControl
    {
    }
}
