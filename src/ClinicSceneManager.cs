/*
 * Runs the clinic scene. It creates the patient character by the chair, adds red face and head
 * overlay materials, and attaches the wound markers to the character's bones once the dress
 * finishes loading. Tool views signal it to reset or play animations. It plays each tool's clip,
 * locking dragging for all tools for the clip's length, and fades an overlay for the pill or ice
 * bag. When the four tools of the shown page are finished, it flips the item panel to the other
 * page, and it plays the win animation once clinic data reports everything complete.
 */
using System.Collections;
using UnityEngine;
using ZenmeNia;
using TabTale;
using Game;
using System.Collections.Generic;

public class ClinicSceneManager : GameGenericSceneBase
{
    #region InjectModel
    [Inject]
    public TallenorClinicData clinicData { get; set; }

    [Inject]
    public ClinicTipsSignal clinicTipsSignal { get; set; }

    [Inject]
    public ClinicResetAnim resetAnim { get; set; }

    [Inject]
    public ClinicPlayAnim clinicPlayAnimSignal { get; set; }

    [Inject]
    public ClinicItemDragSingal itemDragSignal { get; set; }

    [Inject]
    public ClinicPlayWinAnim clinicPlayWinAnim { get; set; }

    [Inject]
    public ClinicItemComplete clinicItemComplete { get; set; }

    [Inject]
    public EndSceneSignal endSceneSignal { get; set; }
    #endregion

    [SerializeField]
    private Transform modelRoot;

    [SerializeField]
    private GameObject itemPanel;
    /// <summary>
    /// 躺椅
    /// </summary>
    [SerializeField]
    private GameObject chairObj;

    //人物
    private TallenorRoleEntity clinicModel;
    public TallenorRoleEntity ClinicCharacter
    {
        get
        {
            return clinicModel;
        }
    }

    private ClinicAnimationData animationData;

    private Material faceMaterial;

    private Material headMaterial;

    [SerializeField]
    private GameObject m_IceBag;
    [SerializeField]
    private GameObject m_TakeMedicine;
    [SerializeField]
    private ParticleSystem m_IceBagParticle;
    protected override void AddListeners()
    {
        base.AddListeners();
        // Only single touch is allowed while the scene listens; removing the listeners turns
        // multitouch back on.
        Input.multiTouchEnabled = false;
        resetAnim.AddListener(ResetAnimation);
        clinicPlayAnimSignal.AddListener(PlayItemAnim);
        clinicPlayWinAnim.AddListener(PlayWinAnimation);
        clinicItemComplete.AddListener(ItemComplete);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        Input.multiTouchEnabled = true;
        resetAnim.RemoveListener(ResetAnimation);
        clinicPlayAnimSignal.RemoveListener(PlayItemAnim);
        clinicPlayWinAnim.RemoveListener(PlayWinAnimation);
        clinicItemComplete.RemoveListener(ItemComplete);
    }
    /// <summary>
    /// The running tool animation is stopped before a new one starts, so the latest hit decides the
    /// clip and its timing.
    /// </summary>
    private Coroutine mCharaterAnim;
    void PlayItemAnim(GameClinicItemId id)
    {
        if(mCharaterAnim != null)
        {
            StopCoroutine(mCharaterAnim);
            mCharaterAnim = null;
        }
        mCharaterAnim = StartCoroutine(showItemAnim(id));
    }
    IEnumerator showItemAnim(GameClinicItemId id)
    {
        // Spray and cotton hit on many moves, so they neither lock dragging nor spawn effects.
        if (id != GameClinicItemId.Spray && id != GameClinicItemId.Cotton)
        {
            // Locks every tool. The matching true is sent after the clip wait below.
            itemDragSignal.Dispatch(false);

            switch (id)
            {
                case GameClinicItemId.Injector:
                    {
                        break;
                    }
                case GameClinicItemId.Stethoscope:
                    {
                        // The stethoscope clip starts only after a one-second wait.
                        yield return new WaitForSeconds(1.0f);
                        break;
                    }
                case GameClinicItemId.Pill:
                    {
                        TallenorAudio.PlaySound("sound_effect/girl_medicine");
                        // The pill spawns its effect on the character and fades the face overlay;
                        // the ice bag does the same for the head overlay.
                        TallenorLoad.Instantiate(m_TakeMedicine, clinicModel.transform, TallenorLoad.TransStayOption.Non);
                        StartCoroutine(MaterialColorFade(faceMaterial));
                        break;
                    }
                case GameClinicItemId.IceBag:
                    {
                        TallenorLoad.Instantiate(m_IceBag, clinicModel.transform, TallenorLoad.TransStayOption.Local);
                        StartCoroutine(MaterialColorFade(headMaterial));
                        break;
                    }
            }
        }
        var animData = clinicData.GetItemAnim(id);
        // With no clip for the id, nothing plays and no unlock is sent from here.
        if (animData != null)
        {
            clinicModel.Animation.Play(animData);

            // Waits the full clip length, so dragging reopens only when the clip ends.
            yield return new WaitForSeconds(clinicModel.Animation.GetAnimatinClipLength(animData));

            if (id != GameClinicItemId.Spray && id != GameClinicItemId.Cotton)
            {
                itemDragSignal.Dispatch(true);
            }
        }
    }

    IEnumerator MaterialColorFade( Material mat)
    {
        // Only a material whose name contains "head" waits 1.5 s and then plays the ice bag sound
        // and shows its particles.
        if (mat.name.ToLower().Contains("head"))
        {
            yield return new WaitForSeconds(1.5f);
            TallenorAudio.PlaySound("sound_effect/hospital_16_icebag");
            m_IceBagParticle.gameObject.SetActive(true);
        }
      
        // Lowers alpha by 0.5 per second, one step each frame, so an opaque overlay clears in
        // about 2 s. Each step sets RGB back to white.
        while ( mat.GetColor("_Color").a > 0)
        {
            mat.SetColor("_Color", new Color(1, 1, 1, mat.GetColor("_Color").a - Time.deltaTime*0.5f));
            yield return new WaitForEndOfFrame();
        }
        // The particles are hidden after either fade ends.
        m_IceBagParticle.gameObject.SetActive(false);
    }
    /// <summary>
    /// 重置动画
    /// </summary>
    /// <param name="standby"></param>
    void ResetAnimation(bool standby)
    {
        // After the win, tool presses no longer change the character's animation.
        if (isWin)
        {
            return;
        }
        // A press (true) turns idle poses off and plays standby. A release or move-back (false)
        // turns poses on again without playing anything.
        animationData.SetPoseEnable(!standby);
        if (standby)
        {
            clinicModel.Animation.Play(clinicData.ClinicStandBy);
        }
        
    }

    protected override void initScene()
    {
        base.initScene();
        // The tools of both pages count from the start: a hidden page's tools have not started yet.
        foreach (ClinicItemView item in itemPanel.GetComponentsInChildren<ClinicItemView>(true))
        {
            clinicData.AddTreatItems(item.ItemID, item.gameObject);
        }
    }

    protected override void initCharacter()
    {
        base.initCharacter();
        // The first main role entry becomes the patient, parented to the chair's parent.
        Pair<GameRoleID, string> mainRole = gameGlobalData.MainRoleNames[0];
        clinicModel = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(mainRole.First), mainRole.Second, chairObj.transform.parent, false);
        // The patient keeps the player's hair and also gets the hospital dress and body items.
        clinicModel.Dress.AddDressItem(CurRole.Dress.GetDressIdsByCategory("hair"));//配置中获取头发
        clinicModel.Dress.AddDressItem(new List<string> { "hospital_dress_001", "body_all" });
        shapingRoleData.SetRoleData(clinicModel, GameRoleID.Tallenor);

        clinicModel.transform.localPosition = new Vector3(0.335f, 0.324f, 0);
        animationData = new ClinicAnimationData();
        animationData.SetPoseEnable(true);
        clinicModel.Animation.SetAnimationData(animationData);
        clinicModel.Animation.SetAnimatorController("Clinic_animator");
        clinicModel.Animation.Play(clinicData.ClinicStandBy);

        AddHeadredEffect();
        StartCoroutine(DelayWoundPos());
    }
    IEnumerator DelayWoundPos()
    {
        // Polls every frame until the dress stops loading, then attaches every wound marker in the
        // scene to the character.
        while (clinicModel.Dress.DressIsLoading)
        {
            yield return new WaitForEndOfFrame();
        }
        ClinicWoundPosView[] posViews = FindObjectsOfType<ClinicWoundPosView>();
        foreach (ClinicWoundPosView posView in posViews)
        {
            posView.SetPosition(clinicModel);
        }
    }
    /// <summary>
    /// 添加变红特效
    /// </summary>
    void AddHeadredEffect()
    {
        faceMaterial = TallenorLoad.InstantiateOrCreateAssets<Material>("face_red");
        headMaterial = TallenorLoad.InstantiateOrCreateAssets<Material>("head_red");
        if (faceMaterial != null && headMaterial != null)
        {
            TallenorDressItemModelSet head = clinicModel.Dress.GetDressItem("head");
            // Copies the head renderer's materials into an array two longer, with the face overlay
            // and then the head overlay last. In Unity, materials beyond the submesh count render
            // again over the last submesh.
            Material[] materials = new Material[head.ItemRenderers[0].materials.Length + 2];
            for (int i = 0; i < head.ItemRenderers[0].materials.Length; i++)
            {
                materials[i] = head.ItemRenderers[0].materials[i];
            }
            materials[materials.Length - 1] = headMaterial;
            materials[materials.Length - 2] = faceMaterial;

            head.ItemRenderers[0].materials = materials;
        }

    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
    }

    protected override void OnUnRegister()
    {
        // Clears the clinic data's tools and states before the base unregisters.
        clinicData.Clean();
        base.OnUnRegister();
    }

    /// <summary>
    /// The arrows flip the tool pages of the item panel: "downArrow" shows its second page,
    /// "upArrow" its first; isDown tells that the first page is shown.
    /// </summary>
    protected override void OnButtonClickWithButtonName(TallenorUINormalButton pButton, string pButtonName)
    {
        base.OnButtonClickWithButtonName(pButton, pButtonName);
        if (pButtonName == "downArrow" || pButtonName == "upArrow")
        {
            bool down = pButtonName == "downArrow";
            // ItemComplete also calls this with a null button to flip pages automatically.
            isDown = !down;
            itemPanel.transform.GetChild(0).gameObject.SetActive(!down);
            itemPanel.transform.GetChild(1).gameObject.SetActive(down);
        }
    }

    /// <summary>
    /// 播放结束动画，转身挥手
    /// </summary>
    void PlayWinAnimation()
    {
        clinicModel.Animation.Play(clinicData.ClinicWin);
        // isWin stays true from here on and blocks ResetAnimation.
        if (!isWin)
        {
            isWin = true;
        }
        heartPar.Play();
    }

    [SerializeField]
    private ParticleSystem heartPar;

    private bool isWin = false;

    private bool isDown = true;
    private bool isDownComplete = false;
    private bool isUpComplete = false;
    private bool hasSentSignal = false;
    /// <summary>
    /// 检测完成情况，自动翻页
    /// </summary>
    private void ItemComplete()
    {
        // On the first page, once Spray, Cotton, IceBag and Perspective are done, the panel flips
        // to the second page, unless the second page finished first.
        if (isDown && !isUpComplete && clinicData.GetClinicItemState(GameClinicItemId.Spray) && clinicData.GetClinicItemState(GameClinicItemId.Cotton)
            && clinicData.GetClinicItemState(GameClinicItemId.IceBag) && clinicData.GetClinicItemState(GameClinicItemId.Perspective))
        {
            OnButtonClickWithButtonName(null,"downArrow");
            isDownComplete = true;
        }

        // The mirror case: on the second page, once Injector, Pill, Thermometer and Stethoscope
        // are done, the panel flips back, unless the first page finished first.
        if (!isDown && !isDownComplete && clinicData.GetClinicItemState(GameClinicItemId.Injector) && clinicData.GetClinicItemState(GameClinicItemId.Pill)
            && clinicData.GetClinicItemState(GameClinicItemId.Thermometer) && clinicData.GetClinicItemState(GameClinicItemId.Stethoscope))
        {
            OnButtonClickWithButtonName(null, "upArrow");
            isUpComplete = true;
        }
        if (clinicData.isAllComplete && !hasSentSignal)
        {
            hasSentSignal = true;
        }


    }
}
