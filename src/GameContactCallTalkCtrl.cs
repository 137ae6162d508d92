/*
 * Shows one speech bubble for the call view: Show fills the text and an optional speaker name,
 * sizes the text and background to the text's preferred height, and activates the root, while Hide
 * clears the text and deactivates it. Both play a click sound, and tipTrans gives the anchor where
 * the caller places the hand hint.
 */
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using Game;


public class GameContactCallTalkCtrl : GameView
{
    #region 私有参数和公开参数声明
    [SerializeField] GameObject m_TalkRootGameObject;
    [SerializeField] Text m_TalkContentText;
    [SerializeField] Text m_TalkRoleName;
    [SerializeField] RectTransform m_TalkBackgroundRectTransform;
    [SerializeField] RectTransform m_TalkTextRectTransform;

    /// <summary>
    /// Anchor read by GameContactCallCtrl to position the hand tip over this bubble.
    /// </summary>
    [SerializeField] Transform mTipTrans;

    public Transform tipTrans
    {
        get
        {
            return mTipTrans;
        }
    }
    #endregion

    #region 注入控制类
    [Inject] public SoundManager soundManager { get; set; }
    #endregion

    void Start()
    {
        m_TalkRootGameObject.gameObject.SetActive(false);
    }

    #region 公开方法

    /// <summary>
    /// 显示窗口
    /// </summary>
    public void Show(string pTalkContent, string pTalkRoleName = "")
    {
        // The name label is optional and skipped when unassigned.
        if (m_TalkRoleName != null)
        {
            m_TalkRoleName.text = pTalkRoleName;
        }
        ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
        
        m_TalkContentText.text = pTalkContent;
        // Height is at least 120 and the background adds 40: preferred height 90 gives 120 and
        // 160, and 200 gives 200 and 240.
        float tHeight = m_TalkContentText.preferredHeight;
        tHeight = Mathf.Max(tHeight, 120);
        m_TalkTextRectTransform.SetHeight(tHeight);
        m_TalkBackgroundRectTransform.SetHeight(tHeight + 40);
        m_TalkRootGameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void Hide()
    {
        ZenmeNia.TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
        m_TalkContentText.text = string.Empty;
        m_TalkRootGameObject.SetActive(false);
    }
    
    #endregion


}
