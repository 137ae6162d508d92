using strange.extensions.signal.impl;

/// <summary>
/// The customer's clip to play and whether idles switch on by themselves after it.
/// </summary>
public class HairSalonSwitchAnimationSignal : Signal<CCAnimationData, bool>
{
}

/// <summary>
/// A salon step has finished: play its completion particles.
/// </summary>
public class HairSalonPlayCompletePSSignal : Signal<HairsalonCategory>
{
}

/// <summary>
/// A salon step has finished: go on to the next one.
/// </summary>
public class HairSalonToNextStepSignal : Signal<HairsalonCategory>
{
}
