/*
 * Shows the jump's prompts by listening to five signals. The screen text, finger hint and bubble
 * each take their text from JumpConfigData under the enum value's name, and a prompt with no
 * configured text shows as empty. The screen text and the bubble each keep one pending hide
 * coroutine, which Restart replaces, so a newer prompt's timer always overrides an older one.
 */
using System.Collections;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game.Jump
{
    /// <summary>
    /// The jump's prompts on screen: the tutorial's text and finger hint, shown until hidden or for
    /// their duration, and the bubble that comments on the run (speed up, take off, excellent ...),
    /// which goes after a moment.
    /// </summary>
    public class JumpPromptView : GameView
    {
        [SerializeField]
        private Text _screenText;

        [SerializeField]
        private Text _fingerText;

        [SerializeField]
        private Text _bubbleText;

        [SerializeField]
        private float _bubbleShowTime = 1.5f;

        [Inject]
        public JumpConfigData ConfigData { get; set; }

        [Inject]
        public ShowScreenTextPromptSignal ShowScreenTextPromptSignal { get; set; }

        [Inject]
        public HideScreenTextPromptSignal HideScreenTextPromptSignal { get; set; }

        [Inject]
        public ShowFingerPromptSignal ShowFingerPromptSignal { get; set; }

        [Inject]
        public HideFingerPromptSignal HideFingerPromptSignal { get; set; }

        [Inject]
        public ShowBubbulePromptSignal ShowBubbulePromptSignal { get; set; }

        /// <summary>
        /// The running hide coroutine of each timed prompt, or null; it is kept so that a later
        /// show or hide can stop it.
        /// </summary>
        private IEnumerator _screenTextHiding;
        private IEnumerator _bubbleHiding;

        protected override void AddListeners()
        {
            base.AddListeners();
            ShowScreenTextPromptSignal.AddListener(OnShowScreenText);
            HideScreenTextPromptSignal.AddListener(OnHideScreenText);
            ShowFingerPromptSignal.AddListener(OnShowFinger);
            HideFingerPromptSignal.AddListener(OnHideFinger);
            ShowBubbulePromptSignal.AddListener(OnShowBubble);
        }

        protected override void RemoveListeners()
        {
            ShowScreenTextPromptSignal.RemoveListener(OnShowScreenText);
            HideScreenTextPromptSignal.RemoveListener(OnHideScreenText);
            ShowFingerPromptSignal.RemoveListener(OnShowFinger);
            HideFingerPromptSignal.RemoveListener(OnHideFinger);
            ShowBubbulePromptSignal.RemoveListener(OnShowBubble);
            base.RemoveListeners();
        }

        /// <summary>
        /// A negative duration shows the text until it is hidden.
        /// </summary>
        private void OnShowScreenText(ScreenTextPromptId textId, float duration)
        {
            _screenText.text = ConfigData.GetPromptText(textId.ToString());
            // The hide callback reuses OnHideScreenText, which clears the text and drops this
            // field's coroutine.
            Restart(ref _screenTextHiding, duration, () => OnHideScreenText(textId));
        }

        private void OnHideScreenText(ScreenTextPromptId textId)
        {
            // A negative time only stops the pending hide, so an old timer cannot fire later and
            // clear a text that a newer show has put up.
            Restart(ref _screenTextHiding, -1, null);
            _screenText.text = string.Empty;
        }

        private void OnShowFinger(FingerPromptMode mode, int loopCount)
        {
            _fingerText.text = ConfigData.GetPromptText(mode.ToString());
        }

        private void OnHideFinger(FingerPromptMode mode)
        {
            _fingerText.text = string.Empty;
        }

        private void OnShowBubble(BubblePromptId bubbleId)
        {
            _bubbleText.text = ConfigData.GetPromptText(bubbleId.ToString());
            // Example with the 1.5 s default: a bubble shown at 0 s and another at 1 s stops the
            // first hide, and the text clears at 2.5 s.
            Restart(ref _bubbleHiding, _bubbleShowTime, () => _bubbleText.text = string.Empty);
        }

        /// <summary>
        /// Replaces a pending hide with one after the given time, or with none.
        /// </summary>
        private void Restart(ref IEnumerator hiding, float time, System.Action hide)
        {
            // The field comes in by ref so that this one helper updates whichever field the caller
            // owns, _screenTextHiding or _bubbleHiding.
            if (hiding != null)
            {
                StopCoroutine(hiding);
                hiding = null;
            }
            // A time of zero still starts a hide, so only a negative time leaves the prompt up.
            if (time >= 0)
            {
                hiding = TallenorWait.WaitForTime(time, hide);
                StartCoroutine(hiding);
            }
        }
    }
}
