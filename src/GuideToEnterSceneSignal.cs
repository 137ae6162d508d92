using strange.extensions.signal.impl;

/// <summary>
/// A guide asks the map to zoom onto the building of this scene and enter it.
/// </summary>
public class GuideToEnterSceneSignal : Signal<Game.TallenorSceneID>
{
}
