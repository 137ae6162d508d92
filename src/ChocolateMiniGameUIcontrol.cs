/*
 * Extends the mini-game UI with a front-step button. The button is hidden at start and shown or
 * hidden by the front-step show signal. A click named "FrontStep" dispatches the front-step click
 * signal in place of the base button handling.
 */
using System;
using ZenmeNia;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine;
using TabTale;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;


    public class ChocolateMiniGameUIcontrol : MiniGameUIControl
    {
        [SerializeField] private GameObject frontButton;

        [Inject]
        public FrontStepShowSignal frontstepshowSignal { get; set; }

        [Inject]
        public FrontStepClickSignal frontstepClickSignal { get; set; }

        protected override void Start()
        {
            base.Start();
            if (frontButton)
            {
                frontButton.SetActive(false);
            }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            // Added in the same override as the base listeners, so this subscription follows the
            // base class's listener lifetime.
            frontstepshowSignal.AddListener(ControlFrontButton);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            // Removed alongside the base listeners, matching AddListeners.
            frontstepshowSignal.RemoveListener(ControlFrontButton);
        }

        private void ControlFrontButton(bool show)
        {
            if (frontButton)
            {
                frontButton.SetActive(show);
            }
        }

        protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
        {
            // Any other name falls through to the base switch for FinishGame, GameClose and
            // NextStep.
            if (pButtonName.Equals("FrontStep"))
            {
                frontstepClickSignal.Dispatch();
            }
            else
            {
                base.OnButtonClickWithButtonName(button, pButtonName);
            }
        }
    }
