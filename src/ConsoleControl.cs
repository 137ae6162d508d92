using TabTale;
using UnityEngine;

/// <summary>
/// The runner's debug console (debug store mode only): while it is shown, each new track piece is a
/// random piece with its own layout, to test the pieces one by one.
/// </summary>
public class ConsoleControl : GameView
{
    [Inject]
    public FreeSkiingGameData skilData { get; set; }

    public void ControlConsole(bool pShow)
    {
        gameObject.SetActive(pShow);
        skilData.IsNeedDebug = pShow;
    }
}
