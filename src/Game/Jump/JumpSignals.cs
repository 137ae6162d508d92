using strange.extensions.signal.impl;
using UnityEngine;

namespace Game.Jump
{
    // The jump scene's signals, bound by JumpSceneModule for the life of the scene. The bool of a
    // role signal is the dummy flag: a replay or cutscene sends true, play sends false.

    public class RoleStatusChangeSignal : Signal<RoleStatus, bool> { }

    public class RoleEnterTriggerSignal : Signal<Collider, bool> { }

    public class RoleSpeedUpSignal : Signal<bool> { }

    public class PauseGamePlaySignal : Signal<bool> { }

    public class GamePlayModeChangeSignal : Signal<GamePlayMode> { }

    public class ShowBubbulePromptSignal : Signal<BubblePromptId> { }

    public class ShowHillTitleSignal : Signal<HillType> { }

    /// <summary>The mode and the loop count (-1 loops until hidden).</summary>
    public class ShowFingerPromptSignal : Signal<FingerPromptMode, int> { }

    public class HideFingerPromptSignal : Signal<FingerPromptMode> { }

    /// <summary>The text and how long it shows (-1 until hidden).</summary>
    public class ShowScreenTextPromptSignal : Signal<ScreenTextPromptId, float> { }

    public class HideScreenTextPromptSignal : Signal<ScreenTextPromptId> { }
}
