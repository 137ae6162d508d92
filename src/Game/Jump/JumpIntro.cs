/*
 * Base for jump tutorial prompts. Setting NeedShow dispatches signals that show or hide a finger
 * prompt and a screen text prompt. An is-showing flag guards these so each show pairs with one
 * hide, and a start or completed analytics event is logged while the intro is not yet recorded as
 * finished. Subclasses narrow ShowPrompt with extra conditions and call it again when those
 * conditions change.
 */
using ZenmeNia;
using Game.GLD;
using Ioc;
using TabTale;
using UnityEngine;

namespace Game.Jump
{
    public class JumpIntro : GameView
    {
        public IntroId IntroId { get { return _introId; } }
        [SerializeField]
        private IntroId _introId;

        protected bool IsAlreadyShowed { get { return _isAlreadyShowed; } }
        private bool _isAlreadyShowed = false;
        private bool _isShowing = false;

        public bool NeedShow
        {
            get { return _needShow; }
            set
            {
                // Only a change acts; setting the same value twice does not dispatch again.
                if (value == _needShow) return;
                _needShow = value;

                if (_needShow)
                {
                    ShowPrompt();
                }
                else
                {
                    HidePrompt();
                }
            }
        }
        private bool _needShow;

        [Inject]
        public GLDControl GLDControl { get; set; }

        [SerializeField]
        private FingerPromptMode _fingerPromptMode;
        [SerializeField]
        private ScreenTextPromptId _screenTextId;
        [SerializeField]
        private int _fingerPromptLoopCount = -1;

        protected override void Start()
        {
            base.Start();
            Init();
        }
        public virtual void Init()
        {
            _isShowing = false;
        }

        public virtual bool CanSkipped { get { return true; } }

        [Inject]
        public ShowFingerPromptSignal ShowFingerPromptSignal { get; set; }
        [Inject]
        public HideFingerPromptSignal HideFingerPromptSignal { get; set; }

        [Inject]
        public ShowScreenTextPromptSignal ShowScreenTextPromptSignal { get; set; }
        [Inject]
        public HideScreenTextPromptSignal HideScreenTextPromptSignal { get; set; }

        protected virtual bool ShowPrompt()
        {
            // A false return tells subclasses that nothing was shown, so they skip their own
            // follow-up work.
            if (_isShowing) return false;

            ShowFingerPromptSignal.Dispatch(_fingerPromptMode, _fingerPromptLoopCount);
            ShowScreenTextPromptSignal.Dispatch(_screenTextId, -1f);

            _isShowing = true;
            // Stays true after the prompt hides, recording that it has been shown at least once.
            _isAlreadyShowed = true;

            FlurryLogEvent(false);

            return true;
        }
        protected virtual bool HidePrompt()
        {
            if (!_isShowing) return false;

            HideFingerPromptSignal.Dispatch(_fingerPromptMode);
            HideScreenTextPromptSignal.Dispatch(_screenTextId);

            _isShowing = false;
            FlurryLogEvent(true);

            return true;
        }
        private void FlurryLogEvent(bool completed)
        {
            if (GLDControl.JumpUnit.IsIntroFinished(_introId)) return;
            // Formats the enum by name, giving Jump_tutorial_<IntroId>_Starts on show and
            // Jump_tutorial_<IntroId>_Completed on hide.
            var eventName = string.Format("Jump_tutorial_{0}_{1}", _introId, completed ? "Completed" : "Starts");
            TallenorFlurry.LogEvent(eventName);
        }
    }
}
