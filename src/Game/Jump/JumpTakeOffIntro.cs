/*
 * Take-off tutorial prompt that polls every frame while requested and shows only for a role that
 * still needs it. It pauses gameplay while on screen unless the intro is already recorded as
 * finished, and it blocks skipping until it has been shown once.
 */
using UnityEngine;
using Ioc;
using Game.GLD;

namespace Game.Jump
{
    public class JumpTakeOffIntro : JumpIntro
    {
        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        [Inject]
        public PauseGamePlaySignal PauseGamePlaySignal { get; set; }
        private JumpRole _role;
        private void Update()
        {
            if (NeedShow)
            {
                ShowPrompt();
            }
        }
        protected override bool ShowPrompt()
        {
            if (_role == null)
            {
                _role = SceneModule.Control.CurrRole;
            }
            if (_role == null || !_role.ShouldShowTakeOffIntro) return false;

            // Unlike the balance intro, the role is flagged only after the base prompt has
            // actually been shown.
            if (!base.ShowPrompt()) return false;

            if (ShouldPauseGamePlay)
            {
                PauseGamePlaySignal.Dispatch(true);
            }

            _role.SetTakeOffIntroShowed();

            return true;
        }

        protected override bool HidePrompt()
        {
            if (!base.HidePrompt()) return false;

            if (ShouldPauseGamePlay)
            {
                PauseGamePlaySignal.Dispatch(false);
            }

            return true;
        }

        /// <summary>
        /// Re-read on every call, so show and hide each check the finished state at that moment.
        /// </summary>
        private bool ShouldPauseGamePlay { get { return !GLDControl.JumpUnit.IsIntroFinished(IntroId); } }

        public override bool CanSkipped
        {
            get
            {
                var value = true;
                if (!IsAlreadyShowed && ShouldPauseGamePlay)
                {
                    value = false;
                }

                if (!value)
                {
                    return false;
                }

                return base.CanSkipped;
            }
        }
    }
}
