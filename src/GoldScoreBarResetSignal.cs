using strange.extensions.signal.impl;

/// <summary>
/// 进度条中星星飞进来前重置进度条：包括：局内数据，icon状态，进度条数值，Score数值
/// </summary>
public class GoldScoreBarResetSignal : Signal { }
