using System;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;
using ZenmeNia;

/// <summary>
/// The fans leaderboard panel of the map. It lives hidden in the map scene; the map shows it (ShowRankPopup)
/// and closes it (CloseBtnClick, the "CloseRank" button). When shown it plays what RankItemData has pending: the
/// runner counts the place up from where a climb started (RunnerShow), then tells the map (OnRankChange); the
/// slider fills from the fans shown last to the fans now (SliderShow).
/// </summary>
public class RankPopupControl : GameView
{
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public RankPopupCloseSignal rankCloseSignal { get; set; }

    [SerializeField]
    private Transform m_ScaleParent;
    [SerializeField]
    private Text m_RankText;
    [SerializeField]
    private Text m_FansText;
    [SerializeField]
    private Image m_FansSlider;

    public Action OnRankChange;

    private bool m_Showing;

    public bool RunnerShow
    {
        get { return RankItemData.Instance.ClimbFrom > 0; }
    }

    public bool SliderShow
    {
        get { return RankItemData.Instance.HasNewFans; }
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        // The board is there from the scene's start, so a new player already has her place when the map shows it.
        RankItemData.Instance.EnsureRanked();
    }

    protected override void Start()
    {
        base.Start();
        // The panel waits hidden until the map shows it.
        if (!m_Showing)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pops the panel in and plays the pending runner and slider. A jump goes straight to the final place and
    /// fans without the animations.
    /// </summary>
    public void ShowRankPopup(string jump = null)
    {
        m_Showing = true;
        gameObject.SetActive(true);
        LeanTween.cancel(m_ScaleParent.gameObject);
        m_ScaleParent.localScale = Vector3.zero;
        LeanTween.scale(m_ScaleParent.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);

        RankItemData data = RankItemData.Instance;
        int rank = recordStateModel.CharacterLastIndex;
        int fans = recordStateModel.CharacterFans;
        bool animate = string.IsNullOrEmpty(jump);

        if (animate && SliderShow)
        {
            LeanTween.value(gameObject, data.ShownFans, fans, 1f).setOnUpdate((float value) => ShowFans((int)value));
        }
        ShowFans(animate && SliderShow ? data.ShownFans : fans);

        if (animate && RunnerShow)
        {
            int from = data.ClimbFrom;
            m_RankText.text = CCTool.RankSuffix(from);
            LeanTween.value(gameObject, from, rank, 1.5f).setEase(LeanTweenType.easeOutQuad)
                .setOnUpdate((float value) => m_RankText.text = CCTool.RankSuffix(Mathf.RoundToInt(value)))
                .setOnComplete(() => RankChanged(rank));
        }
        else
        {
            RankChanged(rank);
        }
        data.MarkShown();
    }

    private void ShowFans(int fans)
    {
        m_FansText.text = fans.ToString();
        m_FansSlider.fillAmount = RankItemData.ProgressOfFans(fans);
    }

    private void RankChanged(int rank)
    {
        m_RankText.text = CCTool.RankSuffix(rank);
        if (OnRankChange != null)
        {
            OnRankChange();
        }
    }

    /// <summary>
    /// Pops the panel out and hides it, and tells the map it has closed. Does nothing when it is not shown.
    /// </summary>
    public void CloseBtnClick()
    {
        if (!m_Showing)
        {
            return;
        }
        m_Showing = false;
        // A runner cut short still leaves the map showing the final place.
        LeanTween.cancel(gameObject);
        RankChanged(recordStateModel.CharacterLastIndex);
        LeanTween.cancel(m_ScaleParent.gameObject);
        LeanTween.scale(m_ScaleParent.gameObject, Vector3.zero, 0.2f).setOnComplete(() =>
        {
            if (!m_Showing)
            {
                gameObject.SetActive(false);
            }
        });
        rankCloseSignal.Dispatch();
    }
}
