/*
 * Drives one story dialog box. Init lays out the name, head icon, button and tip, then slides the
 * box in. Show steps through every content line: it scales the text in, waits until the button,
 * mask, back key or auto-close timer closes it, then scales it out. ControlShow does the same for
 * a single line, so a manager can interleave two speakers. Closing works by clearing
 * mIsDialogShowing in OnButtonClick, which the wait loops poll each frame. Without a head icon,
 * CreateRole places a 3D role under a detached camera rig, and OutAnimation destroys that rig.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;

public class TallenorStoryDialogItemControl : GameView, IBackButtonListener
{
    /// <summary>
    /// Copied from the data in Init; when false, OnMaskClick ignores every mask tap.
    /// </summary>
    private bool mCanClickMaskClose = true;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image m_HeadIcon;

    [UnityEngine.SerializeField]
    private UnityEngine.Transform m_TextTransform;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject m_Tip;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image m_Button;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text m_text;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text m_NameText;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject m_Close;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject CameraParent;

    /// <summary>
    /// ProcessBackkeyEvent reads backEvent from this field, not from the argument given to Show or
    /// ControlShow, so it must be assigned before a back press arrives.
    /// </summary>
    public TallenorStoryDialogDataModel data;
    /// <summary>
    /// True only while a fully shown line waits to be dismissed; OnButtonClick clears it, which
    /// ends the wait loop in Show or ControlShow.
    /// </summary>
    private bool mIsDialogShowing;

    /// <summary>
    /// Kept so CleanCoroutine can stop a pending auto-close or tip timer before it fires on a later
    /// line.
    /// </summary>
    private Coroutine AutoCloseCoroutine;
    private Coroutine ShowTipCoroutine;

    /// <summary>
    /// Record which route closed the current line; isBackButtonClose also stops a second back press
    /// from closing again before the flags are reset.
    /// </summary>
    private bool isClickMaskClose;
    private bool isAutoClose;
    private bool isBackButtonClose;

    [Inject]
    public IBackButtonService backButtonService { get; set; }

    #region 全局注入的数据

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    [Inject]
    public TallenorRoleControl roleControl { get; set; }

    [Inject]
    public GameRoleStateModel roleStateModel { get; set; }

    [Inject]
    public ShapingRoleData shapingRoleData { get; set; }

    #endregion

    public Image button
    {
        get { return m_Button; }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        // Clears the sprite that Init loaded from Resources; the null check covers prefabs without
        // a head icon.
        if (m_HeadIcon != null)
        {
            m_HeadIcon.sprite = null;
        }
        base.RemoveListeners();
    }

    public IEnumerator Init(TallenorStoryDialogDataModel pData)
    {
        mCanClickMaskClose = pData.canClickMaskClose;

        // Scaling to zero hides the close control while leaving it active.
        if (m_Close != null && !pData.canClickDialogClose)
        {
            m_Close.transform.localScale = Vector3.zero;
        }

        if (pData.buttonEnable)
        {
            // The tip sits 50 left and 25 below the button; a button at (200, -100) puts the tip
            // at (150, -125).
            Vector2 tButtonPosition = m_Button.transform.localPosition;
            tButtonPosition.x -= 50;
            tButtonPosition.y -= 25;
            m_Tip.transform.localPosition = tButtonPosition;
        }

        if (!string.IsNullOrEmpty(pData.name))
        {
            m_NameText.text = pData.name;
            // GameRoleID.None replaces the given name with the current role's name; an empty name
            // hides the name's parent object instead.
            if (pData.gameRoleID == GameRoleID.None)
            {
                m_NameText.text = gameGlobalData.curRoleInfos.name;
            }
        }
        else
        {
            m_NameText.transform.parent.gameObject.SetActive(false);
        }

        m_Tip.SetActive(false);
        m_Button.gameObject.SetActive(pData.buttonEnable);

        // A head icon path loads the icon at its native size; without one the icon is hidden, and
        // CreateRole shows a 3D role instead.
        if (!string.IsNullOrEmpty(pData.headIconPath))
        {
            m_HeadIcon.sprite = Resources.Load<Sprite>(pData.headIconPath);
            m_HeadIcon.SetNativeSize();
        }
        else
        {
            m_HeadIcon.gameObject.SetActive(false);
        }

        transform.localScale = Vector3.one;
        m_TextTransform.localPosition = pData.TextRootPosition;
        // The text root starts at zero scale; Show and ControlShow scale it up for each line.
        m_TextTransform.localScale = Vector3.zero;
        yield return StartCoroutine(InAnimation(pData));
    }


    public IEnumerator Show(TallenorStoryDialogDataModel pData, System.Action pButtonClose = null)
    {
        // Detaches the camera rig and parks it at world x -2000; CreateRole moves it to +2000 for
        // right-side speakers.
        CameraParent.transform.parent = null;
        CameraParent.transform.position = new Vector3(-2000f, 0f, 0f);
        CameraParent.transform.localScale = Vector3.one;

        // Unlike ControlShow, this subscribes whatever backEvent is; ProcessBackkeyEvent checks
        // backEvent itself. The subscription lasts until OutAnimation ends.
        SubscribeToBackButtonEvent();
        CreateRole(pData);
        yield return StartCoroutine(Init(pData));

        string tText = string.Empty;
        for (int i = 0; i < pData.contentTexts.Length; i++)
        {
            tText = pData.contentTexts[i];
            // Each entry is a localization key and is translated before display.
            tText = ZenmeNia.GameLocalization.Get(tText);
            m_text.text = tText;

            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
            LeanTween.scale(m_TextTransform.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
            // Waits just past the 0.3 s tween, so a line can only be closed once it is fully
            // scaled in.
            yield return new WaitForSeconds(0.31f);
            mIsDialogShowing = true;

            if (pData.autoClose)
            {
                AutoCloseCoroutine = StartCoroutine(AutoClose(pData));
            }

            if (pData.tipEnable)
            {
                ShowTipCoroutine = StartCoroutine(ShowTip(pData));
            }

            // Polls each frame until OnButtonClick clears the flag, whichever route triggered it.
            while (mIsDialogShowing)
            {
                yield return new WaitForEndOfFrame();
            }

            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
            LeanTween.scale(m_TextTransform.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.linear);
            yield return new WaitForSeconds(0.31f);

            if (pData.contentTexts.Length - i > 1)
            {
                isBackButtonClose = false;
                isAutoClose = false;
                isClickMaskClose = false;
            }
        }

        // OutAnimation destroys the camera rig; the back key is released and the callback runs
        // only after that.
        yield return StartCoroutine(OutAnimation(pData));
        UnSubscribeFromBackButtonEvent();
        if (pButtonClose != null)
        {
            pButtonClose();
        }
    }

    public void OnButtonClick()
    {
        // Ignored unless a line is waiting, so clicks during tweens and repeated closes do
        // nothing.
        if (!mIsDialogShowing)
        {
            return;
        }

        mIsDialogShowing = false;
        // Stops the timers so they cannot close or show a tip on the next line.
        CleanCoroutine();
        m_Tip.SetActive(false);
    }

    public void OnMaskClick()
    {
        if (!mCanClickMaskClose)
        {
            return;
        }

        if (mIsDialogShowing)
        {
            isClickMaskClose = true;
            OnButtonClick();
        }
    }

    IEnumerator AutoClose(TallenorStoryDialogDataModel pData)
    {
        yield return new WaitForSeconds(pData.autoCloseTime);
        // Checks again after the wait, because the line may already have been closed another way.
        if (mIsDialogShowing)
        {
            isAutoClose = true;
            OnButtonClick();
        }
    }

    IEnumerator ShowTip(TallenorStoryDialogDataModel pData)
    {
        yield return new WaitForSeconds(pData.tipDelayTime);
        m_Tip.SetActive(true);
    }

    /// <summary>
    /// Shows only line pIndex. An index past the end, or a line that localizes to empty, returns at
    /// once without subscribing or creating the role, so the speaker with fewer lines skips those
    /// turns.
    /// </summary>
    public IEnumerator ControlShow(TallenorStoryDialogDataModel pData, int pIndex)
    {
        // Clears timers left from the previous line first, even when this index is then skipped.
        CleanCoroutine();
        if (pData.contentTexts.Length <= pIndex)
        {
            yield break;
        }
        string tText = pData.contentTexts[pIndex];
        tText = ZenmeNia.GameLocalization.Get(tText);

        if (string.IsNullOrEmpty(tText))
        {
            yield break;
        }

        if (pData.backEvent)
        {
            // Subscribes only when backEvent is set; the unsubscribe near the end runs either way.
            SubscribeToBackButtonEvent();
        }

        // Called for every line; CreateRole returns early once a child named with the role's
        // config ID exists under the camera's parent.
        CreateRole(pData);
        m_text.text = tText;
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
        LeanTween.scale(m_TextTransform.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.31f);
        mIsDialogShowing = true;

        if (pData.autoClose)
        {
            AutoCloseCoroutine = StartCoroutine(AutoClose(pData));
        }

        if (pData.tipEnable)
        {
            ShowTipCoroutine = StartCoroutine(ShowTip(pData));
        }

        while (mIsDialogShowing)
        {
            yield return new WaitForEndOfFrame();
        }

        // Stops the timers before the line scales out, so none fires during the next speaker's
        // turn.
        CleanCoroutine();
        LeanTween.scale(m_TextTransform.gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.linear);
        yield return new WaitForSeconds(0.31f);

        UnSubscribeFromBackButtonEvent();

        // Flags are reset after every line here, since the two speakers take turns.
        isBackButtonClose = false;
        isAutoClose = false;
        isClickMaskClose = false;
    }

    private void CleanCoroutine()
    {
        if (AutoCloseCoroutine != null)
        {
            StopCoroutine(AutoCloseCoroutine);
            AutoCloseCoroutine = null;
        }

        if (ShowTipCoroutine != null)
        {
            StopCoroutine(ShowTipCoroutine);
            ShowTipCoroutine = null;
        }
    }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
        return ProcessBackkeyEvent();
    }

    protected virtual bool ProcessBackkeyEvent()
    {
        // Closes only when a line is waiting, the back key hasn't already closed it, and
        // data.backEvent is set.
        if (mIsDialogShowing && !isBackButtonClose && data.backEvent)
        {
            isBackButtonClose = true;
            Debug.LogError("ProcessBackkeyEvent");
            OnButtonClick();
        }

        // Returns true in every case, including when nothing was closed.
        return true;
    }

    /// <summary>
    /// 出场动画
    /// </summary>
    /// <returns>The animation.</returns>
    IEnumerator InAnimation(TallenorStoryDialogDataModel pData)
    {
        // The box starts 1000 units further out on the side of its target, then slides in over 0.3
        // s; target x -300 starts at -1300, and target 0 starts at +1000.
        Vector3 tOriginPosition = pData.itemRootPosition;

        if (tOriginPosition.x >= 0)
        {
            tOriginPosition.x += 1000;
        }
        else
        {
            tOriginPosition.x -= 1000;
        }

        transform.localPosition = tOriginPosition;

        LeanTween.moveLocalX(this.gameObject, pData.itemRootPosition.x, 0.3f);

        // For a 3D role, the camera slides to local x 0 alongside the box, on either side.
        if (!pData.isUIRole)
        {
            Camera tCamera = CameraParent.GetComponentInChildren<Camera>();
            if (tCamera != null)
            {
                if (pData.ItemPerfabType == TipItemPerfabType.Left)
                {
                    LeanTween.moveLocalX(tCamera.gameObject, 0, 0.3f);
                }
                else
                {
                    LeanTween.moveLocalX(tCamera.gameObject, 0, 0.3f);
                }
            }
        }
        yield return new WaitForSeconds(0.3f);
    }

    public IEnumerator OutAnimation(TallenorStoryDialogDataModel pData)
    {
        // Mirrors InAnimation: the exit point is 1000 units beyond the target on the same side.
        Vector3 tOriginPosition = pData.itemRootPosition;

        if (tOriginPosition.x >= 0)
        {
            tOriginPosition.x += 1000;
        }
        else
        {
            tOriginPosition.x -= 1000;
        }

        LeanTween.moveLocalX(this.gameObject, tOriginPosition.x, 0.3f);

        if (!pData.isUIRole)
        {
            Camera tCamera = CameraParent.GetComponentInChildren<Camera>();

            if (tCamera != null)
            {
                // The camera drifts to local x 3 for a left speaker or -3 for a right one, over
                // 0.8 s.
                if (pData.ItemPerfabType == TipItemPerfabType.Left)
                {
                    LeanTween.moveLocalX(tCamera.gameObject, 3f, 0.8f);
                }
                else
                {
                    LeanTween.moveLocalX(tCamera.gameObject, -3, 0.8f);
                }
            }
        }
        yield return new WaitForSeconds(0.8f);
        // Destroys the whole camera rig, role included, so this must be the last step that touches
        // it.
        GameObject.Destroy(CameraParent);
    }

    /// <summary>
    /// 创建指定ID的角色
    /// </summary>
    public void CreateRole(TallenorStoryDialogDataModel pData)
    {
        // A head icon replaces the 3D role, so nothing is created.
        if (!string.IsNullOrEmpty(pData.headIconPath))
        {
            return;
        }

        // Without a camera under the rig, there is nowhere to place the role.
        Camera tCamera = CameraParent.GetComponentInChildren<Camera>();
        if (tCamera == null)
        {
            return;
        }

        string tRoleConfigID = gameGlobalData.GetRoleConfigID(pData.gameRoleID);
        if (tCamera.transform.parent.Find(tRoleConfigID) != null)
        {
            return;
        }

        if (pData.gameRoleID == GameRoleID.Report)
        {
            GameObject tReporterRoleUI = TallenorLoad.InstantiateOrCreate("Report", tCamera.transform.parent);
            // Left speakers keep the rig where Show parked it and face Y 156; right speakers move
            // the rig to +2000 and face Y -156.
            if (pData.ItemPerfabType == TipItemPerfabType.Left)
            {

                tReporterRoleUI.transform.localPosition = new Vector3(-15, -40, 50);
                tReporterRoleUI.transform.localEulerAngles = new Vector3(0, 156, 0);
                tReporterRoleUI.transform.localScale = Vector3.one;

                tReporterRoleUI.transform.localPosition = new Vector3(-0.432f, -0.98f, 1.577f);
            }
            else
            {
                CameraParent.transform.position = new Vector3(2000f, 0f, 0f);
                tReporterRoleUI.transform.localPosition = new Vector3(16, -40, 50);
                tReporterRoleUI.transform.localEulerAngles = new Vector3(0, -156, 0);
                tReporterRoleUI.transform.localScale = Vector3.one;
                tReporterRoleUI.transform.localPosition = new Vector3(0.43f, -0.965f, 1.56f);
            }
        }
        else
        {
            TallenorRoleEntity tRole = null;
            // These IDs all show the player's main role from MainRoleNames[0], given Tallenor role
            // data.
            if (pData.gameRoleID == GameRoleID.Ava || pData.gameRoleID == GameRoleID.None
                || pData.gameRoleID == GameRoleID.Bella || pData.gameRoleID == GameRoleID.Rose)
            {
                // Uses the first MainRoleNames entry: First feeds the config ID lookup, and Second
                // is passed as the name argument.
                var tRoleInfo = gameGlobalData.MainRoleNames[0];
                tRole = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(tRoleInfo.First), tRoleInfo.Second, tCamera.transform.parent, true);
                shapingRoleData.SetRoleData(tRole, GameRoleID.Tallenor);

                // The hat-or-helmet check decides which of the two shaping calls adjusts hair and
                // headwear.
                if (shapingRoleData.IsHasHat(tRole) || shapingRoleData.IsHasHelmet(tRole))
                {
                    shapingRoleData.SetHatRemoveHair(tRole);
                }
                else
                {
                    shapingRoleData.SetHairRemoveHat(tRole);
                }

            }
            else
            {
                tRole = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(pData.gameRoleID), tRoleConfigID, tCamera.transform.parent, false);
            }

            if (pData.gameRoleID == GameRoleID.Judge)
            {
                // The Judge gets extra hat and shoes pieces, each instantiated under the role and
                // passed to RebindModelBone.
                GameObject tDressObj = TallenorLoad.InstantiateOrCreate("guide_hat", tRole.transform);
                tRole.Dress.RebindModelBone(tDressObj);

                tDressObj = TallenorLoad.InstantiateOrCreate("guide_shoes", tRole.transform);
                tRole.Dress.RebindModelBone(tDressObj);
            }

            // Same side rules as the Report branch: the left keeps the rig position and Y 156,
            // while the right moves the rig to +2000 with Y -156.
            if (pData.ItemPerfabType == TipItemPerfabType.Left)
            {
                tRole.transform.localPosition = new Vector3(-15, -40, 50);
                tRole.transform.localEulerAngles = new Vector3(0, 156, 0);
                tRole.transform.localScale = Vector3.one;

                tRole.transform.localPosition = new Vector3(-0.432f, -0.980f, 1.577f);
            }
            else
            {
                CameraParent.transform.position = new Vector3(2000f, 0f, 0f);
                tRole.transform.localPosition = new Vector3(16, -40, 50);
                tRole.transform.localEulerAngles = new Vector3(0, -156, 0);
                tRole.transform.localScale = Vector3.one;
                tRole.transform.localPosition = new Vector3(0.43f, -0.965f, 1.56f);
            }

            // With pose enabled, the role repeats two standby clips, then one speak clip; the
            // Judge uses a separate animator controller.
            StoryAnimationData tAnimtionData = new StoryAnimationData();
            tAnimtionData.SetPoseEnable(true);
            tRole.Animation.SetAnimationData(tAnimtionData);
            if (pData.gameRoleID == GameRoleID.Judge)
            {
                tRole.Animation.SetAnimatorController("StoryAnimator_man");
            }
            else
            {
                tRole.Animation.SetAnimatorController("StoryAnimator");
            }
            // Starts on the speak clip at once rather than waiting for the first pick from the
            // animation data.
            tRole.Animation.Play("intro_talk_speak");
        }
    }
}
