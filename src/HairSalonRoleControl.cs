/*
 * Sets up, drives and tears down the salon character. InitCharacter takes the current role and
 * switches it to the salon animator. It also hides the head-area dress items and attaches a fake
 * hair model, a hair particle and a head mesh collider. SetHair and SetHairColor swap and tint the
 * real hair item and raise hair_updated, and AddMoveWater with PlayBlowAnimation animates the
 * moving water and fake hair together. ResetHair restores what InitCharacter hid and removes what
 * it attached. InitCharacter must run first, because the other methods read m_Role and the fields
 * it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class HairSalonRoleControl : TabTale.GameView {
    /// <summary>
    /// Filled from the fake hair in AddFakeHair, while m_MoveWater is filled in AddMoveWater;
    /// PlayBlowAnimation needs both to be set.
    /// </summary>
    private HairMoveAnimationControl m_MoveHair;
    private HairMoveAnimationControl m_MoveWater;
    private HairSalonDyeWaterHideControl m_DropWater;
    private ParticleSystem m_HairParticle;
    private GameObject m_FakeHair;

    [Inject]
    public ZenmeNia.TallenorRoleControl roleControl { get; set; }
    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }
    [Inject]
    public GameGlobalData gameData { get; set; }

    private ZenmeNia.TallenorRoleEntity m_Role;
    [SerializeField]
    private Transform m_HairRoot;
    [SerializeField]
    private ParticleSystem m_PaintHairParticle;
    [SerializeField]
    private HairPaintColorControl m_PaintColorControl;
    private SkinnedMeshRenderer m_HairRenderer;
    private Texture m_OriginTexture;

    /// <summary>
    /// Set true by SetHair (when updateKey is true), SetHairColor and SetHairUpdatred; nothing in
    /// this class sets it back to false.
    /// </summary>
    public bool hair_updated;

    private MeshCollider m_HeadCollider;
    private MeshCollider m_BodyCollider;
    [SerializeField]
    private HairSalonAllItemView allItemView;
    [HideInInspector]
    public List<string> cutHairList;
    [HideInInspector]
    public List<string> curlyAnimList;
    private GameObject moveWater;
    private bool isChangeHair = false;
    [HideInInspector]
    public Animation hairAnim;

    public HairSalonDyeWaterHideControl HeadWater
    {
        get { return m_DropWater; }
    }
    public SkinnedMeshRenderer HairRenderer
    {
        get { return m_HairRenderer; }
    }
    public ZenmeNia.TallenorRoleEntity Role
    {
        get { return m_Role; }
    }
    public MeshCollider HeadCollider
    {
        get { return this.m_HeadCollider; }
    }
    public MeshCollider BodyCollider
    {
        get { return this.m_BodyCollider; }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        // Plain assignment, so it replaces any handler already stored on allItemView rather than
        // adding to it.
        allItemView.onPlayCategory = PlayCategory;
        switchAnimation.AddListener(ControlPlayHairAnimation);
    }

    protected override void RemoveListeners()
    {
        switchAnimation.RemoveListener(ControlPlayHairAnimation);
        base.RemoveListeners();
    }

    private void PlayCategory(HairsalonCategory category)
    {
        if (category == HairsalonCategory.ShowRight)
        {
        }
    }

    protected override void Start()
    {
        base.Start();
        // Both lists are created here, so they are null if read before Start has run.
        cutHairList = new List<string>();
        curlyAnimList = new List<string>();
    }

    public void InitCharacter()
    {
        m_Role = roleControl.CurRole;
        m_Role.gameObject.SetActive(true);
        m_Role.Animation.SetCrossEnable(false);
        m_Role.Animation.SetAnimationData(new HairSalonAnimationData());
        m_Role.Animation.SetAnimatorController("hairsalon_animator");
        m_Role.Animation.Play("salon_standby_01");
        m_Role.Animation.SetAutoSwithEnable(true);
        m_Role.transform.SetLocal_Y(0.32f);

        // These five categories and the two cover layers below are the same ones ResetHair turns
        // back on.
        m_Role.Dress.SetDressItemsActiveByCategory("hat", false);
        m_Role.Dress.SetDressItemsActiveByCategory("helmet", false);
        m_Role.Dress.SetDressItemsActiveByCategory("hair", false);
        m_Role.Dress.SetDressItemsActiveByCategory("accessories", false);
        m_Role.Dress.SetDressItemsActiveByCategory("gloves", false);
        AddFakeHair();
        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, false);
        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, false);
        // The particle is parented to the head bone and then offset slightly from it;
        // PlayFinishedEffect plays it and ResetHair destroys it.
        this.m_HairParticle = ZenmeNia.TallenorLoad.Instantiate<ParticleSystem>("hairParticle", m_Role.Body.GetBone(TallenorRoleBoneID.Head), ZenmeNia.TallenorLoad.TransStayOption.Non);
        m_HairParticle.transform.localPosition = new Vector3(-0.1f, -0.1f, 0f);

        var headMesh = m_Role.Body.GetRenderer(TallenorRoleRendererID.Head);

        // Gives the head a physics shape built from its own shared mesh; ResetHair destroys this
        // component again.
        var collider = headMesh.gameObject.AddComponent<MeshCollider>();
        collider.sharedMesh = headMesh.sharedMesh;
        this.m_HeadCollider = collider;
    }

    /// <summary>
    /// Only deactivates the fake hair, whereas DestroyFakeHair destroys it.
    /// </summary>
    public void RemoveMoveHair()
    {
        if (this.m_FakeHair != null)
        {
            this.m_FakeHair.gameObject.SetActive(false);
        }
    }

    public void AddMoveWater()
    {
        // Spawned under m_HairRoot, and both controls are found in its children; a second call
        // overwrites the references without destroying the first instance.
        this.moveWater = ZenmeNia.TallenorLoad.Instantiate("moveDropWater", m_HairRoot, ZenmeNia.TallenorLoad.TransStayOption.Local);
        this.m_MoveWater = this.moveWater.GetComponentInChildren<HairMoveAnimationControl>();
        this.m_DropWater = this.moveWater.GetComponentInChildren<HairSalonDyeWaterHideControl>();
    }

    public void RemoveMoveWater()
    {
        if (this.moveWater != null)
        {
            UnityEngine.Object.Destroy(this.moveWater);
        }
    }

    public void PlayBlowAnimation(HailsalonAnimationType type)
    {
        // Start and End each drive the water and the fake hair together; any other value does
        // nothing.
        switch (type)
        {
            case HailsalonAnimationType.Start:
                this.m_MoveWater.beginStart();
                this.m_MoveHair.beginStart();
                break;
            case HailsalonAnimationType.End:
                this.m_MoveWater.beginEnd();
                this.m_MoveHair.beginEnd();
                break;
            default:
                break;
        }
    }

    public void PlayFinishedEffect()
    {
        // Simulate(0) rewinds the system to its start, so a retrigger replays from the beginning
        // instead of continuing.
        m_HairParticle.Simulate(0);
        m_HairParticle.Play();
        ZenmeNia.TallenorAudio.PlaySound(Game.TallenorAudioID.Button_Click_15, false);
    }

    public void PlayPaintHairEffect(Color color)
    {
        // Reading .material gives this renderer its own material instance, so the tint affects
        // only this particle.
        this.m_PaintHairParticle.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", color);
        this.m_PaintHairParticle.Stop();
        this.m_PaintHairParticle.Simulate(0);
        this.m_PaintHairParticle.Play();
    }

    public void SetHair(int index, bool updateKey = true)
    {
        m_Role.Dress.SetDressItemsActiveByCategory("hair", true);
        isChangeHair = true;
        // D3 pads the index to at least three digits: 7 gives "hair_007_001", while 1234 gives
        // "hair_1234_001".
        var itemID = string.Format("hair_{0:D3}_001", index);
        var currentHairIDs = m_Role.Dress.GetDressIdsByCategory("hair");

        // Reads element 0, so at least one hair item must already be worn. If the requested ID is
        // the one worn, it is removed first so that it is added anew.
        if (currentHairIDs[0].Equals(itemID))
        {
            m_Role.Dress.RemoveDressItem(currentHairIDs, null);
        }

        // The callback stores the first item renderer and zeroes the alpha of its _Hue color.
        // SetHairColor uses m_HairRenderer, so it only works once this callback has run.
        m_Role.Dress.AddDressItem(itemID, modelSet =>
            {
                m_HairRenderer = modelSet.ItemRenderers[0];
                var hue = m_HairRenderer.material.GetColor("_Hue");
                hue.a = 0f;
                m_HairRenderer.material.SetColor("_Hue", hue);
            }
        );

        // Passing false changes the hair without raising hair_updated.
        if (updateKey)
        {
            this.hair_updated = true;
        }
        
    }

    public void SetHairColor(int index)
    {
        // The color is looked up by index in HairSalonData and written to _Color on the hair
        // renderer's material.
        var color = HairSalonData.Instance.GetChangeColorByIndex(index);
        m_HairRenderer.material.SetColor("_Color", color);
        this.hair_updated = true;
    }

    public void SetHairUpdatred()
    {
        this.hair_updated = true;
    }

    public void ResetHair()
    {        
        // Turns back on the categories that InitCharacter hid.
        m_Role.Dress.SetDressItemsActiveByCategory("hair", true);
        m_Role.Dress.SetDressItemsActiveByCategory("hat", true);
        m_Role.Dress.SetDressItemsActiveByCategory("helmet", true);
        m_Role.Dress.SetDressItemsActiveByCategory("accessories", true);
        m_Role.Dress.SetDressItemsActiveByCategory("gloves", true);

        RemoveMoveHair();
        if (this.m_HairParticle != null)
        {
            UnityEngine.Object.Destroy(this.m_HairParticle.gameObject);
        }

        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Glasses, true);
        m_Role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Necklace, true);

        if (this.m_HeadCollider != null)
        {
            UnityEngine.Object.Destroy(this.m_HeadCollider);
        }
        if (this.m_BodyCollider != null)
        {
            UnityEngine.Object.Destroy(this.m_BodyCollider);
        }
        // Destroys the painting data held by the paint color control.
        if (m_PaintColorControl.PaintingData != null)
        {
            UnityEngine.Object.Destroy(m_PaintColorControl.PaintingData);
        }
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    void ControlPlayHairAnimation(CCAnimationData animationData, bool autoSwitch)
    {
        // Auto-switch is applied before the filter below, so even a clip that is dropped still
        // changes this setting.
        roleControl.CurRole.Animation.SetAutoSwithEnable(autoSwitch);
        // Clips are compared by reference against the shared HairSalonData entries.
        // Standby always plays. Any other clip is dropped while Look or Mirror01 is playing.
        if (animationData == HairSalonData.Instance.CA_Salon_Standby01)
        {
            roleControl.CurRole.Animation.Play(animationData);
        }
        else if (roleControl.CurRole.Animation.CurrAnimData != HairSalonData.Instance.CA_Salon_Look &&
            roleControl.CurRole.Animation.CurrAnimData != HairSalonData.Instance.CA_Salon_Mirror01)
        {
            roleControl.CurRole.Animation.Play(animationData);
        }
    }

    public void DestroyFakeHair()
    {
        if (this.m_FakeHair != null)
        {
            UnityEngine.Object.Destroy(this.m_FakeHair);
        }
    }

    public void AddFakeHair()
    {
        // Finds the head bone by name through Dress, unlike InitCharacter, which uses
        // Body.GetBone.
        var headBone = m_Role.Dress.GetBone("Bip001 Head");
        m_FakeHair = ZenmeNia.TallenorLoad.Instantiate("hairforsalon", headBone, ZenmeNia.TallenorLoad.TransStayOption.Local);
        var meshes = new List<Renderer>(m_FakeHair.GetComponentsInChildren<Renderer>());

        meshes.ForEach(pMesh =>
        {
            // Renderers whose object name contains "hair_stick_0" keep their material; all others
            // get the paint data for the saved hairColorIndex.
            if (!pMesh.gameObject.name.Contains("hair_stick_0"))
            {
                HairColorData.Instance.SetHairMaterial(pMesh, HairColorData.Instance.GetPaintData(gameData.curRoleInfos.hairColorIndex));
            }
        });

        // Both components are read from the fake hair's root object, and PlayBlowAnimation relies
        // on m_MoveHair.
        this.m_MoveHair = m_FakeHair.GetComponent<HairMoveAnimationControl>();
        this.hairAnim = m_FakeHair.GetComponent<Animation>();
    }
}
