/*
 * Shows one contact gift as a card and lets the player send it to the currently selected role.
 * UpdateLockState derives a display state from the AllItems purchase, the gift's cooldown and its
 * RV flag, then shows or hides the send, RV, timer and lock buttons to match. The target role
 * arrives through the ContactGiftButtonClick signal and must be set before a send. A send adds
 * hearts to that role, restarts the cooldown, saves GameContactData and dispatches
 * OnContactGiftItemSendSuccess. While the cooldown runs, the CountDown coroutine refreshes the
 * timer text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactGiftItem : TallenorUIDragButton
{
    [Inject] public GameRecordStateModel recordStateModel { get; set; }
    [Inject] public GameGlobalData gameGlobalData { get; set; }

    [Inject] public RequestRewardedAdsSignal requestRvSignal { get; set; }
    [Inject] public RewardedAdResultSignal rewardAdResultSignal { get; set; }
    [Inject] public TallenorUIButtonClickSignal ButtonClickSignal { get; set; }

    [SerializeField] private Text m_GiftNameText;
    [SerializeField] private Text m_HeartText;
    [SerializeField] private Text m_SendTimeText;
    [SerializeField] private Image m_GiftIconImage;
    [SerializeField] private GameObject m_LockMaskGameObject;
    [SerializeField] private TallenorUINormalButton m_SendBtn;
    [SerializeField] private TallenorUINormalButton m_TimeBtn;
    [SerializeField] private TallenorUINormalButton m_RVBtn;
    [SerializeField] private TallenorUINormalButton m_LockMask;
    [SerializeField] private TallenorUINormalButton m_LockBtn;
    
    /// <summary>
    /// Gift shown by this card; it stays null until Init runs, which is why OnEnable and InitUI
    /// check it.
    /// </summary>
    private ContactGiftData mGiftData;
    /// <summary>
    /// Role picked through the ContactGiftButtonClick signal; OnSendSuccess reads mRoleData, so a
    /// send needs a prior role click.
    /// </summary>
    private GameContactRoleItem mRoleButton;
    private ContactRoleData mRoleData;
    bool CanSend = true;
    /// <summary>
    /// Display state computed by UpdateLockState; it alone decides which buttons and masks are
    /// visible.
    /// </summary>
    private GiftOutLockState mGiftOutLockState;
    private bool mIsRvReady = false;
    /// <summary>
    /// Handle of the running CountDown; a non-null value means a countdown is active and keeps
    /// UpdateLockState from starting a second one.
    /// </summary>
    private Coroutine mCountDownCoroutine;


    /// <summary>
    /// Instantiates the GameContactGiftItem prefab under pTrans and calls Init at once, so the card
    /// is populated before the caller receives it.
    /// </summary>
    public static GameContactGiftItem Create(ContactGiftData pGiftData, Transform pTrans)
    {
        var ctrl = TallenorLoad.Instantiate<GameContactGiftItem>("GameContactGiftItem", pTrans);
        ctrl.Init(pGiftData);
        return ctrl;
    }

    /// <summary>
    /// Subscribes to the shared button-click signal, the role-selection signal and the RV refresh
    /// signal; RemoveListeners drops the same three.
    /// </summary>
    protected override void AddListeners()
    {
        base.AddListeners();
        ButtonClickSignal.AddListener(OnBtnClick);
        TallenorSignals.ContactGiftButtonClick.AddListener(OnRoleItemGiftBtnClick);
        TallenorSignals.refreshButtonRvSignal.AddListener(RefreshLoackStatus);
    }

    protected override void RemoveListeners()
    {
        ButtonClickSignal.RemoveListener(OnBtnClick);
        TallenorSignals.ContactGiftButtonClick.RemoveListener(OnRoleItemGiftBtnClick);
        TallenorSignals.refreshButtonRvSignal.RemoveListener(RefreshLoackStatus);
        base.RemoveListeners();
    }

    public void Init(ContactGiftData pGiftData)
    {
        mGiftData = pGiftData;
        InitUI();
    }

    /// <summary>
    /// Fills the name, heart bonus and icon from mGiftData, then sets the lock state. The heart
    /// text is the base relationships value only, e.g. 5 shows "+5", without the hobby bonus that a
    /// send may add.
    /// </summary>
    private void InitUI()
    {
        if (mGiftData == null)
            return;
        m_GiftNameText.text = GameLocalization.Get(mGiftData.giftName.GiftNameLanguage());
        m_HeartText.text = "+" + mGiftData.relationships;
        TallenorSprite.SetSprite(m_GiftIconImage, mGiftData.giftName.GiftIco(), true);
        UpdateLockState();
    }

    /// <summary>
    /// Buying AllItems overrides everything else; otherwise an unfinished cooldown gives TimeLock
    /// and a finished one gives Free.
    /// </summary>
    private void UpdateLockState()
    {
        if (TallenorStoreControl.Instance.IsPurchased(TallenorStoreID.AllItems))
        {
            mGiftOutLockState = GiftOutLockState.IAPUnlock;
        }
        else if (!mGiftData.TimeCountFinished())
        {
            mGiftOutLockState = GiftOutLockState.TimeLock;
        }
        else
            mGiftOutLockState = GiftOutLockState.Free;

        // A Free gift that requires a rewarded ad becomes IAPLock, which shows the lock button,
        // whenever mIsRvReady is false after the readiness check.
        if (mGiftData.lockState == GiftInLockState.RV && mGiftOutLockState == GiftOutLockState.Free)
        {
            RVIsReady();
            if (!mIsRvReady)
            {
                mGiftOutLockState = GiftOutLockState.IAPLock;
            }
        }


        GameContactData.Instance.Save();

        // Leaving TimeLock stops the countdown so it no longer writes the timer text and so a
        // later TimeLock can start a new one.
        if (mCountDownCoroutine != null && mGiftOutLockState != GiftOutLockState.TimeLock)
        {
            StopCoroutine(mCountDownCoroutine);
            mCountDownCoroutine = null;
        }

        switch (mGiftOutLockState)
        {
            case GiftOutLockState.IAPUnlock:
                m_LockMaskGameObject.SetActive(false);
                m_SendBtn.gameObject.SetActive(true);
                m_TimeBtn.gameObject.SetActive(false);
                m_RVBtn.gameObject.SetActive(false);
                m_LockBtn.gameObject.SetActive(false);
                break;
            // In Free, the gift's own lockState picks between the plain send button and the RV
            // button.
            case GiftOutLockState.Free:
                m_LockMaskGameObject.SetActive(false);
                m_TimeBtn.gameObject.SetActive(false);
                m_LockBtn.gameObject.SetActive(false);
                m_SendBtn.gameObject.SetActive(mGiftData.lockState == GiftInLockState.Free);
                m_RVBtn.gameObject.SetActive(mGiftData.lockState == GiftInLockState.RV);
                break;
            case GiftOutLockState.TimeLock:
                m_LockMaskGameObject.SetActive(true);
                m_SendBtn.gameObject.SetActive(false);
                m_RVBtn.gameObject.SetActive(false);
                m_TimeBtn.gameObject.SetActive(true);
                m_LockBtn.gameObject.SetActive(false);
                // UpdateLockState runs on enable, on the refresh signal and at the end of a
                // countdown, so this null check keeps one countdown per card.
                if (mCountDownCoroutine == null)
                    mCountDownCoroutine = StartCoroutine(CountDown());
                break;
            case GiftOutLockState.IAPLock:
                m_LockMaskGameObject.SetActive(true);
                m_SendBtn.gameObject.SetActive(false);
                m_RVBtn.gameObject.SetActive(false);
                m_TimeBtn.gameObject.SetActive(false);
                m_LockBtn.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// ButtonClickSignal fires for every normal button, so the sender is compared against this
    /// card's own buttons and other clicks are ignored; the timer, mask and lock buttons all open
    /// the same popup.
    /// </summary>
    void OnBtnClick(TallenorUINormalButton pBtn)
    {
        if (pBtn == m_SendBtn)
        {
            OnSendBtnClick();
        }
        else if (pBtn == m_RVBtn)
        {
            OnRVBtnClick();
        }
        else if (pBtn == m_TimeBtn || pBtn == m_LockMask || pBtn == m_LockBtn)
        {
            OnLockBtnClick();
        }
    }

    private void OnSendBtnClick()
    {
        OnSendSuccess();
    }

    void OnRVBtnClick()
    {
        if (mIsRvReady)
        {
        }
    }

    private void OnLockBtnClick()
    {
        // Opens the Store_NoInternet popup with no modal mask and no sound.
        TallenorMainController.ShowPopup("Store_NoInternet", IModalMaskType.NonMasked, TallenorAudioID.None);
    }

    /// <summary>
    /// Counts the send and starts the cooldown at now plus lockTime seconds, so 3600 locks the gift
    /// for one hour. Hearts are relationships plus matchBoyHobbyAddScore when the gift fits the
    /// role's hobby, e.g. 5 + 3 = 8. UpdateLockState runs after nextUnLockTime is set so the card
    /// switches to its locked look, and hadNewGiftMsg makes GameContactMsgRecordCtrl.Init post a
    /// line from its new-gift list.
    /// </summary>
    private void OnSendSuccess()
    {
        GameContactData.Instance.recordModel.giftSendTimes++;
        mGiftData.nextUnLockTime = DateTime.UtcNow.AddSeconds(mGiftData.lockTime).Ticks;
        int giftHeart = mGiftData.relationships;
        if (mGiftData.giftName.GiftMappingBobby(mRoleData.Hobby))
        {
            giftHeart = giftHeart + mGiftData.matchBoyHobbyAddScore;
        }

        GameContactData.Instance.AddHeart(mRoleData, giftHeart);
        mRoleData.getGiftNumber++;
        UpdateLockState();
        mRoleData.hadNewGiftMsg = true;
        GameContactData.Instance.Save();
        TallenorSignals.OnContactGiftItemSendSuccess.Dispatch(mGiftData);
    }

    /// <summary>
    /// Remembers the role whose gift button was clicked; every card receives this signal, so all
    /// cards target the same role.
    /// </summary>
    void OnRoleItemGiftBtnClick(GameContactRoleItem pBtn)
    {
        mRoleButton = pBtn;
        mRoleData = mRoleButton.roleData;
    }

    /// <summary>
    /// Writes the remaining time once a second as H:MM:SS, e.g. 3725 seconds left shows 1:02:05,
    /// then re-evaluates the lock once nextUnLockTime has passed.
    /// </summary>
    IEnumerator CountDown()
    {
        while (mGiftData.nextUnLockTime > DateTime.UtcNow.Ticks)
        {
            long remainingTicks = mGiftData.nextUnLockTime - DateTime.UtcNow.Ticks;
            TimeSpan remainingSpan = new TimeSpan(remainingTicks);
            m_SendTimeText.text = string.Format("{0}:{1:D2}:{2:D2}", remainingSpan.Hours, remainingSpan.Minutes,
                remainingSpan.Seconds);
            yield return new WaitForSeconds(1);
        }

        UpdateLockState();
    }

    /// <summary>
    /// OnEnable can run inside Instantiate before Init sets mGiftData, hence the null guard; later
    /// enables refresh the state and restart the countdown if the gift is still locked.
    /// </summary>
    void OnEnable()
    {
        if (mGiftData != null)
        {
            UpdateLockState();
        }
    }

    /// <summary>
    /// Unity halts coroutines when an object is disabled anyway; clearing the handle lets the next
    /// UpdateLockState start a fresh countdown.
    /// </summary>
    void OnDisable()
    {
        if (mCountDownCoroutine != null)
        {
            StopCoroutine(mCountDownCoroutine);
            mCountDownCoroutine = null;
        }
    }

    void RefreshLoackStatus()
    {
        UpdateLockState();
    }

    /// <summary>
    /// Ignores ad results for other gifts by comparing the element key with the gift name. A
    /// successful ad sends the gift, and in either case every card is told to refresh and this
    /// handler unsubscribes itself.
    /// </summary>
    void RewardResultEvent(bool pResult, GameElementData pData)
    {
        if (pData.key != mGiftData.giftName.ToString())
        {
            return;
        }

        if (pResult)
        {
            OnSendSuccess();
        }

        TallenorSignals.refreshButtonRvSignal.Dispatch();
        rewardAdResultSignal.RemoveListener(RewardResultEvent);
    }

    void RVIsReady()
    {
        if (mIsRvReady)
        {
        }
    }
}
