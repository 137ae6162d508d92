/*
 * Plays a scripted phone call between the player's girl and a contact boy, each drawn by its own
 * camera into a RawImage. Call runs InitCall, which builds the camera prefab and render textures,
 * borrows the girl from roleControl, spawns a temporary boy and attaches the phones, then slides
 * both images in and steps through paired dialogue lines. Each line waits on mCanMoveNextText,
 * which is set by a button tap, a back press or the CallCountDown timeout. Clear restores the
 * girl's saved transform and destroys the camera, textures and girl phone, both at the end of Call
 * and on unregister.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers with backButtonService only while the dialogue loop runs, so HandleBackButtonPress is
/// consulted only during a call.
/// </summary>
public class GameContactCallCtrl : GameView, IBackButtonListener
{
    #region Attribute
    [SerializeField] private Text m_CallTitleText;
    [SerializeField] private Image m_GirlAvatarImage;
    [SerializeField] private Image m_BoyAvatarImage;
    [SerializeField] private List<GameObject> m_PointGameObject;

    [SerializeField] public GameObject m_Root;
    [SerializeField] private RawImage m_GirlRawImage;
    [SerializeField] private RawImage m_BoyRawImage;
    [SerializeField] private GameContactCallTalkCtrl m_GirlTalkCtrl;
    [SerializeField] private GameContactCallTalkCtrl m_BoyTalkCtrl;

    //点击按钮继续才会切换到下一句对话
    [SerializeField] private ZenmeNia.TallenorUINormalButton m_GirlTalkBoxBtn;
    [SerializeField] private ZenmeNia.TallenorUINormalButton m_BoyTalkBoxBtn;
    //点击空白处继续下一句对话
    [SerializeField] private ZenmeNia.TallenorUINormalButton m_MaskBtn;

    [SerializeField] private GameContactPopupOLD m_ContactPopup;

    /// <summary>
    /// Setting this to true releases the current dialogue wait in Call; Call clears it before each
    /// bubble and after each wait.
    /// </summary>
    private bool mCanMoveNextText;
    private RuntimeAnimatorController mGirlOriginRunTimeAnimCtrl;
    #endregion

    #region private field
    /// <summary>
    /// Bubble currently on screen, read by CallCountDown to place the hand tip; it is null between
    /// bubbles, so a countdown firing then shows no tip.
    /// </summary>
    private GameContactCallTalkCtrl mCurCallTalkCtrl;
    /// <summary>
    /// True from the first dialogue line until the last one is dismissed; clicks and back presses
    /// are ignored outside that window.
    /// </summary>
    private bool isCalling;
    /// <summary>
    /// Holds at most one countdown, because StopCallCountDownCoroutine stops the previous one
    /// before starting another.
    /// </summary>
    private Coroutine CallCountDownCoroutine;
    #endregion

    #region Camera
    private Camera mGirlCamera;
    private Camera mBoyCamera;
    private GameContactCallCamera mCallCamera;
    private RenderTexture mGirlRenderTexture;
    private RenderTexture mBoyRenderTexture;
    #endregion

    #region Entity
    private ZenmeNia.TallenorRoleEntity mGirlEntity;

    /// <summary>
    /// The girl is the shared roleControl.CurRole, reparented under the call camera, so her parent,
    /// world transform and active state are saved here for Clear to put back.
    /// </summary>
    private Transform mGirlOriginParent;
    private Vector3 mGirlOriginPosition = Vector3.zero;
    private Vector3 mGirlOriginAngle = Vector3.zero;
    private Vector3 mGirlOriginSacle = Vector3.zero;
    private bool mGirlOriginEnable = true;
    #endregion

    #region Boy
    private ZenmeNia.TallenorRoleEntity mBoyEntity;
    #endregion

    #region Phone
    /// <summary>
    /// Kept so Clear can destroy it; Clear checks it separately from the girl restore block.
    /// </summary>
    private GameObject mGirlPhone;
    #endregion

    #region inject
    [Inject] public ZenmeNia.TallenorRoleControl roleControl { get; set; }
    [Inject] public Game.GameGlobalData gameGlobalData { get; set; }
    [Inject] public Game.GameRecordStateModel recordStateModel { get; set; }
    [Inject] public ZenmeNia.TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }
    [Inject] public SoundManager soundManager { get; set; }
    #endregion

    #region draw view
    protected override void AddListeners()
    {
        base.AddListeners();
        uiButtonClickSignal.AddListener(OnTallenorUIButtonClick);
    }

    protected override void RemoveListeners()
    {
        uiButtonClickSignal.RemoveListener(OnTallenorUIButtonClick);
        base.RemoveListeners();
    }

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        // Restoring on unregister means a call cut short still returns the girl to her scene.
        Clear();
        base.OnUnRegister();
    }
    #endregion

    private void Awake()
    {
        // Both images start parked off screen at x = -1200 and +1200; Call slides them to -420 and
        // +420 and back out again.
        m_Root.gameObject.SetActive(false);
        m_GirlRawImage.transform.localPosition = new Vector3(-1200, 0, 0);
        m_BoyRawImage.transform.localPosition = new Vector3(1200, 0, 0);
    }

    #region method

    /// <summary>
    /// 点击任意button，继续气泡出现后的剧情对话
    /// </summary>
    /// <param name="pButton"></param>
    private void OnTallenorUIButtonClick(ZenmeNia.TallenorUINormalButton pButton)
    {
        if (!isCalling)
        {
            return;
        }
        if (pButton == m_GirlTalkBoxBtn || pButton == m_BoyTalkBoxBtn || m_MaskBtn)
        {
            // Stops the countdown without restarting it, so no hand tip or timeout follows the
            // tap.
            StopCallCountDownCoroutine(false);
            mCanMoveNextText = true;
        }
    }

    private IEnumerator InitCall(ContactRoleData pBoyData)
    {
        // Clear never resets this sprite, so the avatar is downloaded only on the first call.
        if (m_GirlAvatarImage.sprite == null)
        {
            string tImagePath = DownloadImage.instance.GetTexturePersistentDataPath("characterAvatarImage");
            StartCoroutine(DownloadImage.instance.ProcessDownloadImage(tImagePath, ProcessAvatarImageDownload, null, new Vector2(148f, 148f)));
        }
        // The boy avatar is set only for unlocked contacts; otherwise the image keeps whatever it
        // showed before.
        if (pBoyData.isNewUnLock == ContactNewUnlockType.Unlocked)
        {
            // With D3 formatting, a name value of 7 gives "avatar/contact_boy_007".
            string tBoyAvatarPath = string.Format("avatar/contact_boy_{0:D3}", (int)pBoyData.name);
            m_BoyAvatarImage.color = Color.white;
            ZenmeNia.TallenorSprite.SetSprite(m_BoyAvatarImage, tBoyAvatarPath);
            m_BoyAvatarImage.GetComponent<RectTransform>().SetSize(Vector2.one * 148f);
        }
        m_CallTitleText.text = ZenmeNia.GameLocalization.Get("txt_contact_call_calling");

        // CreateCameraRoot must run first because CreateGirl and CreateBoy parent the roles under
        // its cameras, and CreatePhone needs both entities to exist.
        CreateCameraRoot();

        CreateGirl();
        CreateBoy(pBoyData);
        CreatePhone();

        yield return new WaitForEndOfFrame();
        // The root stays hidden until the boy's dress reports ready.
        yield return new WaitUntil(() => mBoyEntity.Dress.IsReady);

        m_Root.SetActive(true);

        mGirlEntity.Animation.SetAnimatorController("ContactGirlCallAnim");
        mBoyEntity.Animation.SetAnimatorController("ContactBoyCallAnim");

        m_GirlRawImage.enabled = true;
        m_BoyRawImage.enabled = true;
    }

    private void ProcessAvatarImageDownload(Texture2D pTex)
    {
        if (m_GirlAvatarImage == null)
        {
            return;
        }
        // The pivot at (0.5, 0.5) centres the sprite on the downloaded texture.
        m_GirlAvatarImage.sprite = Sprite.Create(pTex, new Rect(0, 0, pTex.width, pTex.height), Vector3.one * 0.5f);
    }

    private void ProcessAvatarImageDownload(Texture2D pTex, Image pImage, Vector2 pSize)
    {
        if (pImage == null)
        {
            // With no target image given, the girl avatar is used.
            pImage = m_GirlAvatarImage;

        }
        if (pImage == null)
            return;

        pImage.sprite = Sprite.Create(pTex, new Rect(0, 0, pTex.width, pTex.height), Vector3.one * 0.5f);
        pImage.GetComponent<RectTransform>().SetSize(pSize);
    }

    public IEnumerator Call(ContactRoleData pBoyData, string[] pGirlTalks, string[] pBoyTalks, bool pShowCallSound, System.Action pResult)
    {
        // The two arrays are paired by index; a length mismatch logs an error and ends without
        // setting up the view or invoking pResult.
        if (pGirlTalks.Length != pBoyTalks.Length)
        {
            Debug.LogError("worlds unequal");
            yield break;
        }
        yield return InitCall(pBoyData);

        yield return new WaitForEndOfFrame();

        if (pShowCallSound)
        {
            // Reveals the calling dots one by one before the call connects.
            yield return ShowPointAnim();
        }

        // Both images slide for 0.5 seconds, matching the wait that follows.
        LeanTween.moveLocalX(m_GirlRawImage.gameObject, -420, 0.5f);
        LeanTween.moveLocalX(m_BoyRawImage.gameObject, 420, 0.5f);

        yield return new WaitForSeconds(0.5f);

        m_CallTitleText.text = ZenmeNia.GameLocalization.Get("txt_party_calling");

        isCalling = true;

        // Each index is one exchange, girl line first and then boy line; a null or empty entry
        // skips that speaker for the turn.
        int tCount = pGirlTalks.Length;
        int tIndex = 0;

        backButtonService.AddListener(this);

        while (tIndex < tCount)
        {
            if (!string.IsNullOrEmpty(pGirlTalks[tIndex]))
            {
                yield return new WaitForSeconds(0.2f);
                // A tap or back press in the gap before a bubble is for no bubble.
                mCanMoveNextText = false;
                m_GirlTalkCtrl.Show(pGirlTalks[tIndex]);

                mCurCallTalkCtrl = m_GirlTalkCtrl;

                // Starts a fresh countdown for this bubble, giving a hand tip at 3 seconds and an
                // automatic advance at 7.
                StopCallCountDownCoroutine(true);

                yield return new WaitUntil(() => mCanMoveNextText == true);

                mCanMoveNextText = false;

                m_GirlTalkCtrl.Hide();

                m_ContactPopup.HideHandTip();
                mCurCallTalkCtrl = null;
            }

            if (!string.IsNullOrEmpty(pBoyTalks[tIndex]))
            {
                yield return new WaitForSeconds(0.2f);
                mCanMoveNextText = false;
                // The boy bubble shows the contact's name as its speaker label.
                m_BoyTalkCtrl.Show(pBoyTalks[tIndex], pBoyData.name.ToString());

                mCurCallTalkCtrl = m_BoyTalkCtrl;
                StopCallCountDownCoroutine(true);

                yield return new WaitUntil(() => mCanMoveNextText == true);

                mCanMoveNextText = false;
                m_BoyTalkCtrl.Hide();

                m_ContactPopup.HideHandTip();
                mCurCallTalkCtrl = null;
            }

            tIndex++;
        }
        // No countdown is left running here: a tap or back press stops it and a timeout ends it.
        backButtonService.RemoveListener(this);

        // Cleared before the slide-out so taps during the exit no longer change mCanMoveNextText.
        isCalling = false;
        yield return new WaitForSeconds(0.5f);

        LeanTween.moveLocalX(m_GirlRawImage.gameObject, -1200, 0.5f);
        LeanTween.moveLocalX(m_BoyRawImage.gameObject, 1200, 0.5f);

        yield return new WaitForSeconds(0.5f);

        // Teardown happens before pResult, so the callback runs with the girl already restored.
        Clear();

        if (pResult != null)
        {
            pResult();
        }
    }
    //当点击对话框后重置倒计时
    private void StopCallCountDownCoroutine(bool pCanStart)
    {
        if (CallCountDownCoroutine != null)
        {
            StopCoroutine(CallCountDownCoroutine);
            CallCountDownCoroutine = null;
        }
        // Passing false only stops; passing true restarts, which resets the 3 and 7 second marks.
        if (pCanStart )
        {
            CallCountDownCoroutine = StartCoroutine(CallCountDown());
        }
    }
    //对话框出现3秒后给玩家提示，显示手的图标
    private IEnumerator CallCountDown()
    {
        // Tip after 3 seconds, then forced advance 4 seconds later, 7 seconds after the bubble
        // appeared.
        yield return new WaitForSeconds(3);
        if (mCurCallTalkCtrl != null)
        {
            m_ContactPopup.ShowHandTip(mCurCallTalkCtrl.tipTrans.transform);
        }
        yield return new WaitForSeconds(4);
        mCanMoveNextText = true;
    }

    private IEnumerator ShowPointAnim()
    {
        // All dots are hidden first, then one appears every 0.15 seconds; three dots take 0.45
        // seconds.
        m_PointGameObject.ForEach(point => { point.SetActive(false); });
        int tIndex = 0;
        while (tIndex < m_PointGameObject.Count)
        {
            m_PointGameObject[tIndex].SetActive(true);
            tIndex++;
            yield return new WaitForSeconds(0.15f);
        }
    }
    #endregion

    #region private method

    private void CreateCameraRoot()
    {
        // Textures are square at the screen height, for example 1080 by 1080 on a 1080-pixel-high
        // display.
        mGirlRenderTexture = new RenderTexture(Screen.currentResolution.height, Screen.currentResolution.height, 24, RenderTextureFormat.ARGB32);
        mBoyRenderTexture = new RenderTexture(Screen.currentResolution.height, Screen.currentResolution.height, 24, RenderTextureFormat.ARGB32);

        mGirlRenderTexture.antiAliasing = 2;
        mBoyRenderTexture.antiAliasing = 2;

        // The prefab supplies girlCamera and boyCamera, each rendering into its own texture and
        // RawImage.
        mCallCamera = ZenmeNia.TallenorLoad.Instantiate<GameContactCallCamera>("ContactRoleCamera", null, ZenmeNia.TallenorLoad.TransStayOption.Non);

        mGirlCamera = mCallCamera.girlCamera;
        mGirlCamera.targetTexture = mGirlRenderTexture;

        mBoyCamera = mCallCamera.boyCamera;
        mBoyCamera.targetTexture = mBoyRenderTexture;

        m_GirlRawImage.texture = mGirlRenderTexture;
        m_BoyRawImage.texture = mBoyRenderTexture;

    }

    private void CreateGirl()
    {
        mGirlEntity = roleControl.CurRole;

        // She is shown even if she was hidden; Clear restores the saved active state.
        mGirlOriginEnable = roleControl.CurRole.gameObject.activeSelf;
        mGirlEntity.gameObject.SetActive(true);

        mGirlOriginParent = mGirlEntity.transform.parent;
        mGirlOriginPosition = mGirlEntity.transform.position;
        mGirlOriginAngle = mGirlEntity.transform.eulerAngles;
        mGirlOriginSacle = mGirlEntity.transform.localScale;

        // Position and rotation below are relative to the girl camera; the 180 degree yaw turns
        // her toward it.
        mGirlEntity.transform.SetParent(mGirlCamera.transform);

        mGirlEntity.transform.localScale = Vector3.one;
        mGirlEntity.transform.localPosition = new Vector3(0.15f, -0.8f, 1.4f);
        mGirlEntity.transform.localEulerAngles = new Vector3(8f, 180f, 0f);

    }

    private void CreateBoy(ContactRoleData pData)
    {
        // A temporary role is created for each call from the contact's name.
        mBoyEntity = roleControl.CreateTempRole(pData.name.ToString(), pData.name.ToString(), null, false);
        mBoyEntity.transform.SetParent(mBoyCamera.transform);
        mBoyEntity.transform.localScale = Vector3.one;
        mBoyEntity.transform.localPosition = new Vector3(-0.1f, -0.9f, 1.4f);
        mBoyEntity.transform.localEulerAngles = new Vector3(8f, -180f, 0f);

        // The Guide contact gets a hat and shoes rebound to its skeleton.
        if (pData.name==ContactRoleName.Guide)
        {
            GameObject tHat = ZenmeNia.TallenorLoad.InstantiateOrCreate("guide_hat", mBoyEntity.transform, ZenmeNia.TallenorLoad.TransStayOption.Non);
            mBoyEntity.Dress.RebindModelBone(tHat);

            tHat = ZenmeNia.TallenorLoad.InstantiateOrCreate("guide_shoes", mBoyEntity.transform, ZenmeNia.TallenorLoad.TransStayOption.Non);
            mBoyEntity.Dress.RebindModelBone(tHat);
        }

    }

    private void CreatePhone()
    {
        // The phone attaches to the right hand bone found by a fixed path; if Find returns null,
        // no phone is attached.
        Transform tGirlRightHand = mGirlEntity.transform.Find("player_0/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
        if (tGirlRightHand != null)
        {
            mGirlPhone = ZenmeNia.TallenorLoad.Instantiate("callphone", tGirlRightHand, ZenmeNia.TallenorLoad.TransStayOption.Non);
            mGirlPhone.transform.localPosition = new Vector3(-0.0751f, 0.0176f, 0.0205f);
            mGirlPhone.transform.localEulerAngles = new Vector3(2.527f, 126.515f, 5.293f);
        }

        Transform tBoyRightHand = mBoyEntity.transform.Find("boy_bone_0/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
        if (tBoyRightHand != null)
        {
            GameObject tBoyPhone = ZenmeNia.TallenorLoad.Instantiate("callphone", tBoyRightHand, ZenmeNia.TallenorLoad.TransStayOption.Non);
            tBoyPhone.transform.localPosition = new Vector3(-0.047f, 0.027f, 0.0211f);
            tBoyPhone.transform.localEulerAngles = new Vector3(11, 125.38f, -8.8f);
        }
    }

    private void Clear()
    {
        // Clearing mGirlEntity first makes a repeated Clear, such as unregister after a finished
        // call, skip the restore.
        if (mGirlEntity != null)
        {
            mGirlEntity = null;
            roleControl.CurRole.transform.SetParent(mGirlOriginParent);
            roleControl.CurRole.transform.position = mGirlOriginPosition;
            roleControl.CurRole.transform.eulerAngles = mGirlOriginAngle;
            roleControl.CurRole.transform.localScale = mGirlOriginSacle;
            roleControl.CurRole.gameObject.SetActive(mGirlOriginEnable);

            m_GirlRawImage.enabled = false;
            m_GirlRawImage.texture = null;

            m_BoyRawImage.enabled = false;
            m_BoyRawImage.texture = null;

            m_PointGameObject.ForEach(point => { point.SetActive(false); });
            if (mCallCamera != null)
            {
                Destroy(mCallCamera.gameObject);
                mCallCamera = null;
                // The textures are destroyed only inside the camera branch, after the camera that
                // renders into them.
                if (mGirlRenderTexture != null)
                {
                    Destroy(mGirlRenderTexture);
                    mGirlRenderTexture = null;
                }
                if (mBoyRenderTexture != null)
                {
                    Destroy(mBoyRenderTexture);
                    mBoyRenderTexture = null;
                }
            }
        }
        if (mGirlPhone != null)
        {
            Destroy(mGirlPhone);
            mGirlPhone = null;
        }

    }
    #endregion

    [Inject] public BackButtonService backButtonService { get; set; }

    /// <summary>
    /// Left empty; Call adds and removes this listener directly.
    /// </summary>
    public void SubscribeToBackButtonEvent()
    {
    }

    public void UnSubscribeFromBackButtonEvent()
    {
    }

    public bool HandleBackButtonPress()
    {
        return OnBackButtonPress();
    }

    /// <summary>
    /// Returning true consumes the press: with touch disabled it is swallowed, when not calling it
    /// passes on, and while a bubble waits it advances the dialogue like a tap.
    /// </summary>
    protected virtual bool OnBackButtonPress()
    {
        if (ZenmeNia.TallenorMainController.Instance != null && !ZenmeNia.TallenorMainController.Instance.TouchEnable)
        {
            return true;
        }
        if (!isCalling)
        {
            return false;
        }
        if (!mCanMoveNextText)
        {
            StopCallCountDownCoroutine(false);
            mCanMoveNextText = true;
            return true;
        }
        return false;
    }

}
