/// <summary>
/// The runner's idle animation: the role stands by until the run begins.
/// </summary>
public class FreeStyleAnimData : ISceneAnimationData
{
    public CCAnimationData GetNextAnimData()
    {
        return FreeSkiingGameData.StandBy;
    }
}
