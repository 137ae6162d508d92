/*
 * Start hides all three platform buttons, then shows only those that fit the platform when the
 * service allows them: the Play Games pair on Android, the single Game Center button on iPhone,
 * and none elsewhere. Clicks arrive through the injected button signal, which is subscribed in
 * AddListeners and unsubscribed in RemoveListeners. Name-keyed clicks are matched against two
 * profile keys and passed to the service.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;

/// <summary>
/// Profile panel that shows the platform's leaderboard and achievement buttons and forwards their
/// clicks to TallenorGcGpgsService.
/// </summary>
public class GameCenter : GameView
{
    public UnityEngine.GameObject GameCenterIOS;
    public UnityEngine.GameObject GameCenterGP;
    public UnityEngine.GameObject LeaderBoardGP;

    #region Life cycle

    protected override void Start()
    {
        base.Start();
		InitStatus();
    }

    private void InitStatus()
    {
        // Hiding every button first means a disallowed service or an unlisted platform leaves none
        // of them visible.
        GameCenterIOS.SetActive(false);
        GameCenterGP.SetActive(false);
        LeaderBoardGP.SetActive(false);
        if (TallenorGcGpgsService.Instance.IsGcGpgsAllowed)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                GameCenterGP.SetActive(true);
                LeaderBoardGP.SetActive(true);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                GameCenterIOS.SetActive(true);
            }
        }
    }
    #endregion
    #region Injection

    [Inject]
    public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }
    #endregion

    #region GameView

    protected override void AddListeners()
    {
        uiButtonClickSignal.AddListener(OnUIButtonClick);
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
    }

    protected virtual void OnUIButtonClick(TallenorUINormalButton button)
    {
        // Clicks are ignored while this panel is inactive in the hierarchy.
        if (!gameObject.activeInHierarchy)
            return;

        // Buttons that use a button ID get no action here; only name-keyed buttons reach the
        // switch.
        if (button.UseButtonID)
        {
        }
        else
        {
            OnButtonClickWithButtonName(button.ButtonKey);
        }
    }

    /// <summary>
    /// Raises the button click with button name event.
    /// </summary>
    /// <param name="buttonName">Button name.</param>
    protected void OnButtonClickWithButtonName(string buttonName)
    {
        // Any name other than the two profile keys is ignored.
        switch (buttonName)
        {
            case "Profile_GameCenter":
                TallenorGcGpgsService.Instance.ShowLeaderboard();
                break;
            case "Profile_Achievement":
                TallenorGcGpgsService.Instance.ShowAchievements();
                break;
        }
    }

    #endregion
}
