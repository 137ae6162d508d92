using strange.extensions.signal.impl;
/// <summary>
/// Describe:产生星星(int:总共星星个数，int：索引)<br/>
/// </summary>
public class GenerateStarSingal : Signal<int, int>
{

}
