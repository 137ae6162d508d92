/*
 * Once shown, this popup plays its send control's animation and then closes itself. Close requests
 * are ignored until that animation ends. On closing, it dispatches the contact talk signal with
 * the emoji type that the opener assigned.
 */
using System.Collections;
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game
{
    public class GameContactSceneMsgPopup : TallenorGenericPopupBase
    {
        [SerializeField]
        GameContactSendControl m_SendControl;
        /// <summary>
        /// Starts true, so the close button does nothing from the moment the popup exists until
        /// StrartAnim clears it.
        /// </summary>
        bool mAnimPlaying = true;

        protected override void OnShowFinished()
        {
            base.OnShowFinished();
            StartCoroutine(StrartAnim());
        }

        IEnumerator StrartAnim()
        {
            yield return m_SendControl.PlayAnim();
            mAnimPlaying = false;
            // Closes automatically after the animation. This call passes the guard only because
            // the flag was cleared on the line above.
            CloseBtnClick();
        }

        protected override void CloseBtnClick()
        {
            if (mAnimPlaying)
            {
                return;
            }
            base.CloseBtnClick();
        }

        protected override void ClosePopup()
        {
            base.ClosePopup();
            // Runs after the base close. Listeners receive the msgtype value that
            // GameContactTalkButton set right after opening the popup.
            TallenorSignals.OnContactRoleTalkButtonClick.Dispatch(msgtype);
        }



        /// <summary>
        /// Stays at its default value unless the opener sets it.
        /// </summary>
        public ContactMsgEmojiType msgtype { get; set; }
    }
}
