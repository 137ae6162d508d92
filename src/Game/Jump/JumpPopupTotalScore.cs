using System;
using Game.GLD;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Jump
{
    /// <summary>
    /// The contest's final score over all hills, with Restart and Next buttons.
    /// </summary>
    public class JumpPopupTotalScore : JumpPopup
    {
        [SerializeField]
        private Text _scoreText;

        [Inject]
        public GLDControl GLDControl { get; set; }

        public override void Show(Action endAction = null)
        {
            _scoreText.text = string.Format("{0:N0}", GLDControl.JumpUnit.FinalScore);
            base.Show(endAction);
        }
    }
}
