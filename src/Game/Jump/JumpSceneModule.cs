/*
 * Extends the jump scene module with the jump scene's own bindings. Eleven signals and the config
 * data are bound on init and unbound on clean, and the registered control is offered as a
 * JumpControl.
 */
namespace Game.Jump
{
    /// <summary>
    /// Binds the jump signals and JumpConfigData for the life of the jump scene, and hands on the
    /// scene's JumpControl.
    /// </summary>
    public class JumpSceneModule : JumpSceneModuleBase
    {
        /// <summary>
        /// Null while no control has registered, or when the registered control is not a
        /// JumpControl.
        /// </summary>
        public JumpControl Control { get { return BaseControl as JumpControl; } }

        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<RoleStatusChangeSignal>();
            Bind<RoleEnterTriggerSignal>();
            Bind<RoleSpeedUpSignal>();
            Bind<PauseGamePlaySignal>();
            Bind<GamePlayModeChangeSignal>();
            Bind<ShowBubbulePromptSignal>();
            Bind<ShowHillTitleSignal>();
            Bind<ShowFingerPromptSignal>();
            Bind<HideFingerPromptSignal>();
            Bind<ShowScreenTextPromptSignal>();
            Bind<HideScreenTextPromptSignal>();
        }

        /// <summary>
        /// Mirrors InitSignals.
        /// </summary>
        protected override void CleanSignals()
        {
            base.CleanSignals();
            Unbind<RoleStatusChangeSignal>();
            Unbind<RoleEnterTriggerSignal>();
            Unbind<RoleSpeedUpSignal>();
            Unbind<PauseGamePlaySignal>();
            Unbind<GamePlayModeChangeSignal>();
            Unbind<ShowBubbulePromptSignal>();
            Unbind<ShowHillTitleSignal>();
            Unbind<ShowFingerPromptSignal>();
            Unbind<HideFingerPromptSignal>();
            Unbind<ShowScreenTextPromptSignal>();
            Unbind<HideScreenTextPromptSignal>();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
            // JumpConfigData reads its JSON from Resources in its constructor, so the config is
            // read each time an instance is created.
            Bind<JumpConfigData>();
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
            Unbind<JumpConfigData>();
        }
    }
}
