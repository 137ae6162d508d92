/*
 * A talk button that shows a background while it is held down. On click, it opens the send-message
 * popup and gives it this button's emoji type, which the popup dispatches when it closes.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GameContactTalkButton : TallenorUINormalButton
    {
        protected override void AddListeners()
        {
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
        }

        protected override void Start()
        {
            base.Start();
            if (m_Bg != null)
            {
                // Hides the background at start, so it appears only during a press.
                m_Bg.SetActive(false);
            }
        }

        protected virtual void Init()
        {

        }

        #region Button interaction
        protected override void OnButtonPress(bool press)
        {
            base.OnButtonPress(press);
            if(m_Bg != null)
            {
                // Tracks the press state: shown while held, hidden on release.
                m_Bg.SetActive(press);
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            var tPopup =  TallenorMainController.ShowPopup<GameContactSceneMsgPopup>("GameContactSendMsgPopup", IModalMaskType.Masked, TallenorAudioID.None);
            // Assigned after ShowPopup returns. The popup reads it only when it closes, after its
            // animation, so assigning it here is early enough.
            tPopup.msgtype = m_Type;
        }
        #endregion

        [SerializeField]ContactMsgEmojiType m_Type;
        [SerializeField]GameObject m_Bg;
    }
}
