/*
 * Holds a tutorial prompt back until the role enters one particular trigger collider. The shared
 * trigger signal reports entries. Once the configured collider is seen, the base prompt logic may
 * run: at once if showing is already requested, otherwise on the next request.
 */
using Ioc;
using UnityEngine;

namespace Game.Jump
{
    public class JumpAreaIntro : JumpIntro
    {
        [Inject]
        public RoleEnterTriggerSignal RoleEnterTriggerSignal { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            RoleEnterTriggerSignal.AddListener(OnRoleEnterTrigger);
        }
        protected override void RemoveListeners()
        {
            RoleEnterTriggerSignal.RemoveListener(OnRoleEnterTrigger);
            base.RemoveListeners();
        }

        [SerializeField]
        private Collider _triggerArea;

        private bool _isInArea;
        public override void Init()
        {
            _isInArea = false;
        }
        protected override bool ShowPrompt()
        {
            if (!_isInArea) return false;

            return base.ShowPrompt();
        }

        /// <summary>
        /// Entries flagged by the second argument are ignored. The in-area flag is set here and
        /// cleared only by Init.
        /// </summary>
        private void OnRoleEnterTrigger(Collider other, bool dummy)
        {
            if (dummy || other != _triggerArea) return;

            _isInArea = true;
            if (NeedShow)
            {
                ShowPrompt();
            }
        }
    }
}
