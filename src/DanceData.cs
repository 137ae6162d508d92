using strange.extensions.signal.impl;
using UnityEngine;

/// <summary>
/// The dance's state and signals. DanceSceneModule binds a fresh one for the party; the one of the
/// whole app serves GymGoldFlyView in the other scenes.
/// </summary>
public class DanceData
{
    /// <summary>The countdown is over and the dance starts.</summary>
    public Signal danceStartGameSignal = new Signal();

    /// <summary>A tapped prompt: its score and where it was, so a coin flies from there to the score bar.</summary>
    public Signal<int, Vector3> danceClickButtonSignal = new Signal<int, Vector3>();

    /// <summary>A prompt's score, for the dance's total.</summary>
    public Signal<int> danceSendScoreSignal = new Signal<int>();

    public Signal danceClickPerfectSignal = new Signal();

    public Signal danceMissSignal = new Signal();

    /// <summary>True while the dance runs and prompts may be created.</summary>
    public bool isCanCreateGymBtn;
}
