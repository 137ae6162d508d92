/*
 * Strange signal that carries a scene ID; ProgressModule binds and unbinds it.
 */
using strange.extensions.signal.impl;

public class EndSceneSignal : Signal<Game.TallenorSceneID>
{
}
