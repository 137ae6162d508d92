/*
 * Builds the panel of choices the player can send: two emoji grid prefabs and one text button per
 * entry in mMsgs, created once and sized to fit.
 */
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactMsgTalkCtrl : GameView
{
    [SerializeField] private ScrollRect m_ChatPrefabScroll;
    [SerializeField] private GridLayoutGroup m_ChatPrefabGrid;

    /// <summary>
    /// Set on the first Init, so reopening the panel adds no duplicate buttons.
    /// </summary>
    private bool mInited;

    List<ContactMsgTextType> mMsgs = new List<ContactMsgTextType>
    {
        ContactMsgTextType.Text_001,
        ContactMsgTextType.Text_002,
        ContactMsgTextType.Text_003,
        ContactMsgTextType.Text_004,
        ContactMsgTextType.Text_005,
        ContactMsgTextType.Text_009,
        ContactMsgTextType.Text_010,
        ContactMsgTextType.Text_011,
        ContactMsgTextType.Text_012,
        ContactMsgTextType.Text_013
    };

    public void Init(ContactRoleData pRole)
    {
        if (mInited)
        {
            return;
        }

        mInited = true;
        TallenorLoad.Instantiate("ContactRecord/msg_emoji_grid_001", m_ChatPrefabGrid.transform);
        TallenorLoad.Instantiate("ContactRecord/msg_emoji_grid_002", m_ChatPrefabGrid.transform);
        mMsgs.ForEach(msg => { GameContactMsgTalkTextButton.Create(msg, m_ChatPrefabGrid.transform); });

        // Height is one row per grid child, e.g. 2 emoji grids and 10 text buttons at 60 units per
        // row give 720.
        float rowHeight = m_ChatPrefabGrid.cellSize.y + m_ChatPrefabGrid.spacing.y;
        float height = m_ChatPrefabGrid.transform.childCount * rowHeight;
        m_ChatPrefabScroll.content.SetHeight(height);
    }

    public void Clear()
    {
        // Only moves the content back to a fixed position; the buttons stay, in line with the
        // one-time Init.
        m_ChatPrefabScroll.content.SetLocal_Y(185);
    }
}
