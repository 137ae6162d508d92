/*
 * Binds the progress signals and ProgressData with the module base, and unbinds the same set
 * during cleanup. Each override calls its base method first. Views that inject these signals, such
 * as the score bar, need them bound before injection.
 */
using ZenmeNia;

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
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<ProgressData>();
    }
}
