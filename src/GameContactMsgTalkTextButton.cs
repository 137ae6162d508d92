/*
 * A text choice button. Create instantiates the ContactRecord/msg_text prefab, and Init shows the
 * localised line and stores its type. A click dispatches that type through
 * OnContactCallTalkTextButtonClick for the chat record to post.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactMsgTalkTextButton : TallenorUINormalButton
{
    [SerializeField] Text m_TalkText;
    private ContactMsgTextType mMsgTextType;

    public static GameContactMsgTalkTextButton Create(ContactMsgTextType pText, Transform pTrans)
    {
        var ctrl = TallenorLoad.Instantiate<GameContactMsgTalkTextButton>("ContactRecord/msg_text", pTrans);
        ctrl.Init(pText);
        return ctrl;
    }

    public void Init(ContactMsgTextType pText)
    {
        m_TalkText.text = pText.MsgTextLanguage();
        mMsgTextType = pText;
    }

    protected override void OnClick()
    {
        base.OnClick();
        TallenorSignals.OnContactCallTalkTextButtonClick.Dispatch(mMsgTextType);
    }
}
