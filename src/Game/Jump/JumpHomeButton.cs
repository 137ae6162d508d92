/*
 * Home button that stays greyed out and ignores clicks until the finish-jump tutorial flag is set.
 * The flag is read once, at registration.
 */
using ZenmeNia;
using FTUE;
using Ioc;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Jump
{
    public class JumpHomeButton : TallenorUINormalButton
    {
        [Inject]
        public FTUEControl FTUEControl { get; set; }

        [SerializeField]
        private Material _greyMaterial;

        protected override void OnRegister()
        {
            base.OnRegister();
            _isDisabled = !FTUEControl.haveShowFinishJump;
            if (!_isDisabled) return;

            // Only active child Images are found, so inactive ones keep their material.
            var images = GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                image.material = _greyMaterial;
            }
        }

        private bool _isDisabled = false;
        protected override void OnClick()
        {
            if (_isDisabled) return;
            base.OnClick();
        }
    }
}
