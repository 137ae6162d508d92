/*
 * A button that, when clicked, dispatches its inspector-set emoji type to the chat record through
 * OnContactCallTalkEmojiButtonClick.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactMsgTalkEmojiButton : TallenorUINormalButton
{
    [SerializeField] private ContactMsgEmojiType m_Type;

    protected override void OnClick()
    {
        base.OnClick();
        TallenorSignals.OnContactCallTalkEmojiButtonClick.Dispatch(m_Type);
    }
}
