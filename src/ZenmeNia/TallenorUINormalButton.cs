/*
 * Turns pointer events into press reports and clicks, and lets code click the button through the
 * trigger signal. A press counts only while IsTouchEnabled holds, and m_Pressed makes sure the
 * matching pointer up reports the release. A real click and a matching trigger both end in
 * OnClick, which dispatches the click signal with this button. Subclasses hook OnButtonPress and
 * OnClick.
 */
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
    /// <summary>
    /// A UI button: a press reports OnButtonPress(true/false), a click runs OnClick, which sends
    /// TallenorUIButtonClickSignal with the button. It is routed by ButtonID when UseButtonID is
    /// set, else by ButtonKey, which is the object's name unless a key is given.
    /// </summary>
    public class TallenorUINormalButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [SerializeField]
        protected TallenorUIButtonID m_ButtonID;
        [SerializeField]
        protected string m_ButtonKey;
        [SerializeField]
        protected bool m_UseButtonID;
        public bool handleClick = true;
        private bool m_Pressed;

        [Inject]
        public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

        [Inject]
        public TallenorUIButtonTriggerClickSignal uiButtonTriggerClickSignal { get; set; }

        /// <summary>
        /// Setting ButtonID or ButtonKey also sets UseButtonID, so whichever was set last decides
        /// how Matches routes this button.
        /// </summary>
        public TallenorUIButtonID ButtonID
        {
            get { return m_ButtonID; }
            set { m_ButtonID = value; m_UseButtonID = true; }
        }

        public string ButtonKey
        {
            // An empty or null key falls back to the GameObject's name, so a button named Close
            // with no key set has the key Close.
            get { return string.IsNullOrEmpty(m_ButtonKey) ? name : m_ButtonKey; }
            set { m_ButtonKey = value; m_UseButtonID = false; }
        }

        public bool UseButtonID
        {
            get { return m_UseButtonID; }
            set { m_UseButtonID = value; }
        }

        protected virtual bool IsTouchEnabled
        {
            // Pointer down, click and trigger all check this, so an inactive or disabled button,
            // or one with handleClick off, ignores them.
            get { return handleClick && isActiveAndEnabled; }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            // The injected signals are null-checked here and in OnClick, so a button that got no
            // injection still takes pointer input but sends and hears no signals.
            if (uiButtonTriggerClickSignal != null)
            {
                uiButtonTriggerClickSignal.AddListener(OnTriggerClick);
            }
        }

        protected override void RemoveListeners()
        {
            if (uiButtonTriggerClickSignal != null)
            {
                uiButtonTriggerClickSignal.RemoveListener(OnTriggerClick);
            }
            base.RemoveListeners();
        }

        private void OnTriggerClick(TallenorUIButtonIDProperty property)
        {
            // Every listening button gets each trigger. Matches keeps only the buttons with the
            // same ID, or with the same key when IDs are not used.
            if (property.Matches(this) && IsTouchEnabled)
            {
                OnClick();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (IsTouchEnabled)
            {
                m_Pressed = true;
                OnButtonPress(true);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // There is no IsTouchEnabled check here, so a press that was reported always gets its
            // release, even if touch was switched off in between.
            if (m_Pressed)
            {
                m_Pressed = false;
                OnButtonPress(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsTouchEnabled)
            {
                OnClick();
            }
        }

        protected virtual void OnButtonPress(bool press)
        {
        }

        protected virtual void OnClick()
        {
            if (uiButtonClickSignal != null)
            {
                uiButtonClickSignal.Dispatch(this);
            }
        }
    }
}
