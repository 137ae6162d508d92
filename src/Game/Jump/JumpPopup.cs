/*
 * Base class for jump-scene popups: it shows and hides through a shared body tween, opens itself
 * in Start when ShowOnStart is set, and turns the back button into a click on its close button. An
 * owner that shows popups itself clears ShowOnStart right after instantiating, before Start runs,
 * and calls Show and Close with completion callbacks.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game.Jump
{
	public class JumpPopup : GameView, IBackButtonListener
	{
		[SerializeField]
		private TallenorTweenShowOrHide _body;

		[SerializeField]
		private TallenorUINormalButton _closeButton;

	    [SerializeField]
	    private bool _useMask = true;
        /// <summary>
        /// Read by the owner to decide whether to dim the screen behind this popup.
        /// </summary>
        public bool UseMask { get { return _useMask; } }

	    [SerializeField]
	    private bool _showOnStart = true;
	    public bool ShowOnStart
	    {
	        get { return _showOnStart; }
	        set { _showOnStart = value; }
	    }

        /// <summary>
        /// JumpInteraction stores the popup's asset path here to detect repeats.
        /// </summary>
        public string PopupId { get; set; }

        //=====================================================================

        protected override void AddListeners()
        {
            base.AddListeners();

            SubscribeToBackButtonEvent();
        }

        protected override void RemoveListeners()
        {
            UnSubscribeFromBackButtonEvent();

            base.RemoveListeners();
        }

        //=====================================================================

        protected override void Start()
		{
			base.Start();

			if (_showOnStart)
			{
				Show();
			}
		}

		public virtual void Show(Action endAction = null)
		{
			_body.Show(endAction);
		}

		public virtual void Close(Action endAction = null)
		{
			_body.Hide(endAction);
		}

        //=====================================================================

	    [Inject]
		public IBackButtonService BackButtonService { get; set; }

	    public void SubscribeToBackButtonEvent() { BackButtonService.AddListener(this); }

	    public void UnSubscribeFromBackButtonEvent() { BackButtonService.RemoveListener(this); }

	    /// <summary>
	    /// Without a close button the press is left unhandled. Otherwise the close button's click
	    /// signal is dispatched with its ID or its key, whichever it is set to use, as if it were
	    /// tapped, and the press counts as handled.
	    /// </summary>
	    public virtual bool HandleBackButtonPress()
	    {
	        if (_closeButton == null)
	        {
	            return false;
	        }

	        var buttonIdProp = _closeButton.UseButtonID
	            ? new TallenorUIButtonIDProperty(_closeButton.ButtonID)
	            : new TallenorUIButtonIDProperty(_closeButton.ButtonKey);

            _closeButton.uiButtonTriggerClickSignal.Dispatch(buttonIdProp);
	        return true;
	    }

	}
}
