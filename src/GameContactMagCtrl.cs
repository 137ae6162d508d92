/*
 * Passes a contact role to both the message choice panel and the chat record, and clears both
 * together when the contact view is reset.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactMagCtrl : GameView
{
    [SerializeField] private GameContactMsgTalkCtrl m_MsgSendCtrl;
    [SerializeField] private GameContactMsgRecordCtrl m_MsgRecordCtrl;

    public void Init(ContactRoleData pRole)
    {
        m_MsgSendCtrl.Init(pRole);
        m_MsgRecordCtrl.Init(pRole);
    }

    public void Clear()
    {
        m_MsgSendCtrl.Clear();
        m_MsgRecordCtrl.Clear();
    }
}
