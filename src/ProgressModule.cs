using ZenmeNia;

/// <summary>
/// Binds the progress signals, ProgressData and the DanceData that the score bar's coin flight injects; CleanSignals and CleanDatas must
/// unbind the same set.
/// </summary>
public class ProgressModule : TallenorModuleBase
{
    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<GoldScoreBarResetSignal>();
        Bind<GenerateStarSingal>();
        Bind<GoldFlyToScoreBarFinishSignal>();
        Bind<EndSceneSignal>();
        Bind<FinishedStarCompleteSignal>();
		Bind<ProgressBarSignal>();
    }

    protected override void CleanSignals()
    {
        base.CleanSignals();
        Unbind<GoldScoreBarResetSignal>();
        Unbind<GenerateStarSingal>();
        Unbind<GoldFlyToScoreBarFinishSignal>();
        Unbind<EndSceneSignal>();
        Unbind<FinishedStarCompleteSignal>();
        Unbind<ProgressBarSignal>();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<ProgressData>();
        Bind<DanceData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<ProgressData>();
        Unbind<DanceData>();
    }
}
