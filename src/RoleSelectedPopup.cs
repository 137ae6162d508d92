/*
 * Popup where the player picks one of four preset girls. Start sets the popup's scale parent to
 * zero, and a coroutine builds four temporary roles side by side, dressing and posing each over
 * several frames before ShowPopup runs. A click on character1 to character4 records the pick in
 * the role state model and copies that girl's face data. It also highlights her, updates the
 * avatar button and starts SelectRole, which resets the current role's textures, redresses it as
 * the chosen girl, closes the popup and stores the name. Analytics events mark entry and time the
 * stay from register to unregister.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using FTUE;
using Game;
using UnityEngine;

public class RoleSelectedPopup : TallenorGenericPopupBase
{
    /// <summary>
    /// Index of the highlighted girl, 0 to 3; -1 until the first pick.
    /// </summary>
    private int selectIndex = -1;

    private GameRoleStateModel roleStateModel;
    [SerializeField]
    private GameObject[] selectSprites;
    [SerializeField]
    private GameObject[] nameSelectSprites;
    [SerializeField]
    private GameObject closeButton;

    List<TallenorRoleEntity> characters;

    [Inject]
    public TallenorRoleControl roleControl
    {
        get;
        set;
    }

    [Inject]
    public GameGlobalData gameGlobalData
    {
        get;
        set;
    }

    [Inject]
    public ShapingRoleData shapingRoleData
    {
        get;
        set;
    }

    [SerializeField]
    private Transform m_RoleParent;



    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public ShapingNameChangeSignal shapingNameChangeSignal { get; set; }

    /// <summary>
    /// Set on the first pick of a girl and never cleared, so only one selection is handled per popup
    /// instance.
    /// </summary>
    private bool isSelect;
    private string NewName;

    [Inject]
    public FTUEControl ftueControl { get; set; }

    /// <summary>
    /// The scale parent stays at zero until initCharacter reaches ShowPopup after all four roles
    /// are built.
    /// </summary>
    protected override void Start()
    {
        Init();
        m_ScaleParent.transform.localScale = Vector3.zero;
        roleStateModel = TallenorRoot.GetInstance<GameRoleStateModel>(null);
        StartCoroutine(initCharacter());
        if (closeButton != null)
        {
            // Until a role has been chosen the close button is hidden, and OnBackButtonPress
            // returns true without running the base handler.
            if (!ftueControl.HaveSelectRole)
            {
                closeButton.SetActive(false);
            }

        }
    }
    /// <summary>
    /// Builds roles in the order Tallenor, Ava, Bella, Rose, which is the index 0 to 3 the click
    /// handler uses in characters. The x positions run 0.859, 0.28, -0.28, -0.859, all at y -0.52.
    /// </summary>
    IEnumerator initCharacter()
    {
        characters = new List<TallenorRoleEntity>();
        string roleName = gameGlobalData.GetRoleConfigID(GameRoleID.Tallenor);
        Debug.LogError(roleName);
        TallenorRoleEntity tempcharacter = roleControl.CreateTempRole("tallenor", roleName, m_RoleParent, false);
        tempcharacter.transform.localPosition = new Vector3(0.859f, -0.52f, 0);
        // ForDress and SetRoleData are split by an end-of-frame wait, and the same order repeats
        // for each girl.
        shapingRoleData.ForDress(tempcharacter, GameRoleID.Tallenor);
        yield return new WaitForEndOfFrame();
        shapingRoleData.SetRoleData(tempcharacter, gameGlobalData.roleBasicInfos(GameRoleID.Tallenor));
        DressupAnimationData animationData = new DressupAnimationData();
        tempcharacter.Animation.SetAnimationData(animationData);
        tempcharacter.Animation.SetAnimatorController("dressup_animator");
        tempcharacter.Animation.Play("du_standby");
        tempcharacter.Animation.SetCrossEnable(false);
        tempcharacter.Shadow.EnableFollowFreezeY(0);
        // The shadow is flattened to 9 by 1 by 9 and tinted black at alpha 0.31; .material gives
        // this renderer its own material instance.
        tempcharacter.Shadow.transform.localScale = new Vector3(9, 1, 9);
        tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 0.31f);

        characters.Add(tempcharacter);
        yield return new WaitForEndOfFrame();
        roleName = gameGlobalData.GetRoleConfigID(GameRoleID.Ava);
        tempcharacter = roleControl.CreateTempRole("tallenor", roleName, m_RoleParent, false);
        tempcharacter.transform.localPosition = new Vector3(0.28f, -0.52f, 0);
        shapingRoleData.ForDress(tempcharacter, GameRoleID.Ava);
        yield return new WaitForEndOfFrame();
        shapingRoleData.SetRoleData(tempcharacter, gameGlobalData.roleBasicInfos(GameRoleID.Ava));
        animationData = new DressupAnimationData();
        tempcharacter.Animation.SetAnimationData(animationData);
        tempcharacter.Animation.SetAnimatorController("dressup_animator");
        tempcharacter.Animation.SetCrossEnable(false);
        tempcharacter.Animation.Play("du_standby");
        tempcharacter.Shadow.EnableFollowFreezeY(0);
        tempcharacter.Shadow.transform.localScale = new Vector3(9, 1, 9);
        tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 0.31f);
        characters.Add(tempcharacter);
        yield return new WaitForEndOfFrame();

        roleName = gameGlobalData.GetRoleConfigID(GameRoleID.Bella);
        tempcharacter = roleControl.CreateTempRole("tallenor", roleName, m_RoleParent, false);
        tempcharacter.transform.localPosition = new Vector3(-0.28f, -0.52f, 0);
        shapingRoleData.ForDress(tempcharacter, GameRoleID.Bella);
        yield return new WaitForEndOfFrame();
        shapingRoleData.SetRoleData(tempcharacter, gameGlobalData.roleBasicInfos(GameRoleID.Bella));
        animationData = new DressupAnimationData();
        tempcharacter.Animation.SetAnimationData(animationData);
        tempcharacter.Animation.SetAnimatorController("dressup_animator");
        tempcharacter.Animation.Play("du_standby");
        tempcharacter.Animation.SetCrossEnable(false);
        tempcharacter.Shadow.EnableFollowFreezeY(0);
        tempcharacter.Shadow.transform.localScale = new Vector3(9, 1, 9);
        tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 0.31f);
        characters.Add(tempcharacter);
        yield return new WaitForEndOfFrame();




        roleName = gameGlobalData.GetRoleConfigID(GameRoleID.Rose);
        tempcharacter = roleControl.CreateTempRole("tallenor", roleName, m_RoleParent, false);
        tempcharacter.transform.localPosition = new Vector3(-0.859f, -0.52f, 0);
        shapingRoleData.ForDress(tempcharacter, GameRoleID.Rose);
        yield return new WaitForEndOfFrame();
        shapingRoleData.SetRoleData(tempcharacter, gameGlobalData.roleBasicInfos(GameRoleID.Rose));
        animationData = new DressupAnimationData();
        tempcharacter.Animation.SetAnimationData(animationData);
        tempcharacter.Animation.SetAnimatorController("dressup_animator");
        tempcharacter.Animation.Play("du_standby");
        tempcharacter.Animation.SetCrossEnable(false);
        tempcharacter.Shadow.EnableFollowFreezeY(0);
        tempcharacter.Shadow.transform.localScale = new Vector3(9, 1, 9);
        tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 0.31f);
        characters.Add(tempcharacter);

        ShowPopup();
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);
        if (isSelect)
        {
            return;
        }
        isSelect = true;
        // Clears the previous highlight; -1 means nothing has been shown yet.
        if (selectIndex != -1)
        {
            selectSprites[selectIndex].SetActive(false);
            nameSelectSprites[selectIndex].SetActive(false);
        }
        // A button that is not one of the four girls picks nothing and leaves the popup open to a pick.
        GameRoleID tGameRoleId = GameRoleID.Ava;
        // The characters indexes below assume initCharacter has added all four roles.
        switch (buttonName)
        {
            case "character1":
                selectIndex = 0;
                roleStateModel.curGameRoleId = GameRoleID.Tallenor;
                tGameRoleId = GameRoleID.Tallenor;
                NewName = "Maddie";

                characters[0].Animation.Play("du_jacket");
                break;
            case "character2":
                selectIndex = 1;
                roleStateModel.curGameRoleId = GameRoleID.Ava;
                tGameRoleId = GameRoleID.Ava;
                NewName = "Mia";

                characters[1].Animation.Play("du_jacket");
                break;
            case "character3":
                selectIndex = 2;
                roleStateModel.curGameRoleId = GameRoleID.Bella;
                tGameRoleId = GameRoleID.Bella;
                NewName = "Emma";

                characters[2].Animation.Play("du_jacket");
                break;
            case "character4":
                selectIndex = 3;
                roleStateModel.curGameRoleId = GameRoleID.Rose;
                tGameRoleId = GameRoleID.Rose;
                NewName = "Isabel";

                characters[3].Animation.Play("du_jacket");
                break;
            default:
                isSelect = false;
                return;
        }
        // Face data is copied before the highlight, sound and avatar update.
        SetRoleState(tGameRoleId);
        selectSprites[selectIndex].SetActive(true);
        nameSelectSprites[selectIndex].SetActive(true);
        characters[selectIndex].Animation.Play("du_jacket");
        TallenorAudio.PlaySound("voice/player@du_top");
        // The avatar number is one-based: character3 sets selectIndex 2 and asks for avatar image
        // 3.
        GameShapingRoleButton pBtn = FindObjectOfType<GameShapingRoleButton>();
        if (pBtn != null)
        {
            pBtn.ChangeImage(selectIndex + 1);

        }
        StartCoroutine(SelectRole());
    }
    /// <summary>
    /// Copies the seven face fields from the chosen girl's preset into selectRoleDB, calling
    /// roleBasicInfos once per field.
    /// </summary>
    private void SetRoleState(GameRoleID pRoleID)
    {
        roleStateModel.selectRoleDB.eyeball = gameGlobalData.roleBasicInfos(pRoleID).eyeball;
        roleStateModel.selectRoleDB.eyebrow = gameGlobalData.roleBasicInfos(pRoleID).eyebrow;
        roleStateModel.selectRoleDB.skincolor = gameGlobalData.roleBasicInfos(pRoleID).skincolor;
        roleStateModel.selectRoleDB.facesize = gameGlobalData.roleBasicInfos(pRoleID).facesize;
        roleStateModel.selectRoleDB.eyesize = gameGlobalData.roleBasicInfos(pRoleID).eyesize;
        roleStateModel.selectRoleDB.nosesie = gameGlobalData.roleBasicInfos(pRoleID).nosesie;
        roleStateModel.selectRoleDB.mouthsize = gameGlobalData.roleBasicInfos(pRoleID).mouthsize;
        // The selection event is logged only while the first-time flow is unfinished.
        if (!gameGlobalData.FirstTimeFlowFinished)
        {
            TallenorFlurry.LogEvent("FirstTimeFlow_2a_Character_Selected", "Character", pRoleID.ToString());
        }
    }

    /// <summary>
    /// After a pick: wait 1 s, reset textures, wait 0.9 s, and redress CurRole as curGameRoleId.
    /// Then one frame, apply its data, close and rename, wait 0.4 s, and hide the roster's
    /// grandparent object, about 2.3 s plus a frame in all.
    /// </summary>
    IEnumerator SelectRole()
    {
        yield return new WaitForSeconds(1f);
        CleanMakeup();

        yield return new WaitForSeconds(0.9f);
        shapingRoleData.ForDress(roleControl.CurRole, roleStateModel.curGameRoleId);
        yield return new WaitForEndOfFrame();
        shapingRoleData.SetRoleData(roleControl.CurRole, roleStateModel.curGameRoleId, true);

        CloseBtnClick();
        // The name is written just after CloseBtnClick, in the same frame.
        gameGlobalData.curRoleInfos.name = NewName;
        yield return new WaitForSeconds(0.4f);


        m_RoleParent.parent.gameObject.SetActive(false);
    }


    [SerializeField]
    protected Texture2D m_HeadTexture, m_HeadDetailLayer, m_HeadUV2, m_EyelashTexture;
    /// <summary>
    /// JustOne makes the reset run once per popup instance, however often this is called.
    /// </summary>
    public void CleanMakeup()
    {
        if (!JustOne)
            return;
        JustOne = false;


        // The head material gets three texture slots, while the eyelash renderer gets only its
        // main texture.
        GameObject tTargetGO = roleControl.CurRole.Body.GetRenderer(TallenorRoleRendererID.Head).gameObject;//head

        ResetTexture(m_HeadTexture, tTargetGO, "_MainTex");
        ResetTexture(m_HeadDetailLayer, tTargetGO, "_LayerTex1");
        ResetTexture(m_HeadUV2, tTargetGO, "_LayerTex2");

        GameObject tTargetEyelashGO = roleControl.CurRole.Body.GetRenderer(TallenorRoleRendererID.Eyelash).gameObject;
        ResetTexture(m_EyelashTexture, tTargetEyelashGO);
    }



    bool JustOne = true;

    static Dictionary<string, int> num;

    /// <summary>
    /// A null default skips that slot and leaves the material as it is. Otherwise the default is
    /// copied pixel by pixel into a new ARGB32 texture without mipmaps, so the material holds its
    /// own texture rather than the serialized asset. GetPixels32 needs the source to be readable,
    /// and the renderer search includes inactive children.
    /// </summary>
    void ResetTexture(Texture2D _DefaultTexture, GameObject _targetGO, string layer = null)
    {
        if (_DefaultTexture != null)
        {
            Texture2D newTexture = new Texture2D(_DefaultTexture.width, _DefaultTexture.height, TextureFormat.ARGB32, false);
            newTexture.SetPixels32(_DefaultTexture.GetPixels32());
            newTexture.Apply();
            SkinnedMeshRenderer skinnedRenderer = _targetGO.GetComponentInChildren<SkinnedMeshRenderer>(true);
            if (string.IsNullOrEmpty(layer))
                skinnedRenderer.material.mainTexture = newTexture;
            else
                skinnedRenderer.material.SetTexture(layer, newTexture);
        }
    }

    protected override bool OnBackButtonPress()
    {
        if (!ftueControl.HaveSelectRole)
            return true;
        return base.OnBackButtonPress();
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        // Starts the timed event that OnUnRegister ends under the same name.
        TallenorFlurry.TimeStart("Character_Selection_duration_unlocked");
        PopupEntryEvent();
    }
    protected override void OnUnRegister()
    {
        TallenorFlurry.TimeEnd("Character_Selection_duration_unlocked");
        base.OnUnRegister();
    }

    [Inject]
    public TallenorGlobalRecordModel GlobalRecordModel
    {
        get;
        set;
    }

    /// <summary>
    /// Sends the game duration and session number from the global record model with the entry
    /// event.
    /// </summary>
    private void PopupEntryEvent()
    {
        Dictionary<string, object> tParams = new Dictionary<string, object>();
        tParams.Add("Game_Duration", GlobalRecordModel.GameDuration);
        tParams.Add("Session_Number", GlobalRecordModel.SessionNumber);
        TallenorFlurry.LogEvent("Character_Selection_entry_unlocked", tParams);
    }
}
