using System;
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;

namespace Game.Jump
{
    /// <summary>
    /// Switches the camera to the guides of each entry whose trigger the signal reports, after the
    /// entry's delay and only on its hill types. Replays move the camera too.
    /// </summary>
    public abstract class JumpCameraGuideGroup<T> : GameView
    {
        [SerializeField]
        private JumpCameraGuideSwitcher _switcher;

        [Inject]
        public JumpSceneModule SceneModule { get; set; }

        protected abstract JumpCameraGuideInfo<T>[] GuideInfos { get; }

        protected abstract Signal<T, bool> GuideTriggerChangeSignal { get; }

        protected override void AddListeners()
        {
            base.AddListeners();
            GuideTriggerChangeSignal.AddListener(OnGuideTriggerChange);
        }

        protected override void RemoveListeners()
        {
            GuideTriggerChangeSignal.RemoveListener(OnGuideTriggerChange);
            base.RemoveListeners();
        }

        private void OnGuideTriggerChange(T trigger, bool dummy)
        {
            var hill = SceneModule.Control.CurrHill;
            if (hill == null)
            {
                return;
            }
            foreach (var info in GuideInfos)
            {
                if (!Equals(info.Trigger, trigger) || Array.IndexOf(info.ApplicableHillTypes, hill.HillType) < 0)
                {
                    continue;
                }
                foreach (var guide in info.Guides)
                {
                    _switcher.SwitchGuide(guide, info.DelayTime);
                }
            }
        }
    }
}
