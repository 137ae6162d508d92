using strange.extensions.signal.impl;

/// <summary>
/// Describe:一堆gold飞到计分板中的一个的信号，金币到达计分板后，进度条进度增加<br/>
/// </summary>
public class GoldFlyToScoreBarFinishSignal : Signal<int> { }
