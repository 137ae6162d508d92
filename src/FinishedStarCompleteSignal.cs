using strange.extensions.signal.impl;

/// <summary>
/// 星星达到满状态
/// </summary>
public class FinishedStarCompleteSignal : Signal { }
