/*
 * Revive offer popup with a countdown. After the show transition, a coroutine drains _waitTime
 * each frame, sets the bar to the remaining fraction and closes the popup at zero. The free button
 * logs the click, requests a rewarded video with this popup as target and stops the countdown;
 * OnRvReleased then allows revival and closes. Closing always dispatches ReviveSignal with
 * _canRevive, so a timeout or plain close sends false. The video button shows only while an ad is
 * ready and refreshes on either injected signal.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class RevivePopupControl : TallenorGenericPopupBase, ITallenorLockableStateControl
{
    [Inject]
    public ReviveSignal ReviveSignal
    {
        get;
        set;
    }

    [Inject]
    public UpdateRvStatusSignal refreshRvSignal
    {
        get;
        set;
    }

    [Inject]
    public TallenorStoreUpdateStateSignal updateStateSignal
    {
        get;
        set;
    }

    [SerializeField]
    private Image _progressBar;

    [SerializeField]
    private GameObject _showRVButton;

    [SerializeField]
    private string _RVkey;

    [SerializeField]
    private float _waitTime = 4f;

    private float _totalTime;

    private bool _canRevive;

    private Coroutine _countDown;

    protected override void AddListeners()
    {
        base.AddListeners();
        refreshRvSignal.AddListener(UpdateButtonState);
        updateStateSignal.AddListener(UpdateButtonState);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        refreshRvSignal.RemoveListener(UpdateButtonState);
        updateStateSignal.RemoveListener(UpdateButtonState);
    }

    protected override void Start()
    {
        base.Start();
        // The starting wait is kept so the fill runs from 1 down to 0; with 4 s and 1 s elapsed,
        // the bar is 0.75 full.
        _totalTime = _waitTime;
        UpdateButtonState();
    }

    protected override void OnShowFinished()
    {
        base.OnShowFinished();
        _countDown = StartCoroutine(progressCountDown());
    }

    private IEnumerator progressCountDown()
    {
        while (_waitTime > 0f)
        {
            // This uses scaled deltaTime, so the countdown does not advance while timeScale is 0.
            _waitTime -= Time.deltaTime;
            UpdateProgress();
            yield return new WaitForEndOfFrame();
        }
        CloseBtnClick();
    }

    private void UpdateProgress()
    {
        _progressBar.fillAmount = _waitTime / _totalTime;
    }

    protected override void ClosePopup()
    {
        base.ClosePopup();
        ReviveSignal.Dispatch(_canRevive);
    }

    private void UpdateButtonState()
    {
        _showRVButton.SetActive(TallenorMainController.AdsControl.RVReady);
        if (TallenorMainController.AdsControl.RVReady)
        {
            TallenorFlurry.LogEvent("Video_Available_Impression", "Impression", _RVkey);
        }
        else
        {
            TallenorFlurry.LogEvent("Video_NOT_Available_Impression", "Impression", _RVkey);
        }
    }

    public string GetRVKey()
    {
        return _RVkey;
    }

    public void OnRvReleased()
    {
        _showRVButton.SetActive(false);
        _canRevive = true;
        CloseBtnClick();
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        if (buttonName.Equals("freebutton"))
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("Clicks", _RVkey);
            Debug.LogError("Clicks" + _RVkey);
            TallenorFlurry.LogEvent("Video_Available_Clicked", dictionary);
            TallenorMainController.AdsControl.RequesetRV(this);
            // Stopping the countdown keeps it from closing the popup as a no-revive while the
            // video request is pending.
            if (_countDown != null)
            {
                StopCoroutine(_countDown);
            }
        }
        else
        {
            base.OnButtonClickWithButtonName(buttonName);
        }
    }
}
