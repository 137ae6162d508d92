/*
 * Replay button that deactivates its whole GameObject on Start until the finish-jump tutorial flag
 * is set. The flag is checked only once.
 */
using ZenmeNia;
using FTUE;
using Ioc;
using UnityEngine;

namespace Game.Jump
{
    public class JumpReplayButton : TallenorUINormalButton
    {
        [Inject]
        public FTUEControl FTUEControl { get; set; }

        protected override void Start()
        {
            base.Start();

            if (ShouldHided)
            {
                gameObject.SetActive(false);
            }
        }

        private bool ShouldHided { get { return !FTUEControl.haveShowFinishJump; } }

    }
}
