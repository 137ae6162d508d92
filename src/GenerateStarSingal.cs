using strange.extensions.signal.impl;
/// <summary>
/// A finished task: the number of coins that fly to the score bar, and the score they carry together.
/// </summary>
public class GenerateStarSingal : Signal<int, int>
{

}
