/*
 * Shows the balance tutorial prompt for the current role, polling every frame while showing is
 * requested.
 */
using Ioc;

namespace Game.Jump
{
    public class JumpBalanceIntro : JumpIntro
    {
        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        private JumpRole _role;

        protected override bool ShowPrompt()
        {
            if (_role == null)
            {
                _role = SceneModule.Control.CurrRole;
            }
            if (_role == null || !_role.ShouldShowBalanceIntro) return false;

            // The role is flagged before the base check runs, so it is flagged even when base
            // returns false because a prompt is already showing.
            _role.SetBalanceIntroShowed();

            return base.ShowPrompt();
        }

        private void Update()
        {
            if (NeedShow)
            {
                ShowPrompt();
            }
        }
    }
}
