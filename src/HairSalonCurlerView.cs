/*
 * Drives a curler tool that the player drags from a 2D image onto a character's head. Starting a
 * drag loads a 3D curler model. While dragging, the model follows the pointer on a fixed depth
 * plane and swaps visibility with the 2D image based on IsOutFrame. Dropping it into one of three
 * head zones records that zone in the shared curlyAnimList, destroys the model and plays that
 * zone's hair animation. Once all three zones are recorded, an oil sequence runs and the
 * step-complete and next-step signals fire.
 */
using System.Collections;
using ZenmeNia;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 捲髮器
/// </summary>
public class HairSalonCurlerView : HairSalonBaseItem
{
    [SerializeField] private Image baseImg;
    [SerializeField] private GameObject mask;
    /// <summary>
    /// Indexed to match the zones: element 0 is tinted for hair_01, 1 for hair_02 and 2 for
    /// hair_03.
    /// </summary>
    [SerializeField] private Material[] mats;
    [SerializeField] private ParticleSystem oilPS;
    public string m_3DItemName = string.Empty; //模型名字

    public Transform itemObjParent;
    public Collider m_Collider;
    public Camera m_UICamera;

    [Inject] public HairSalonToNextStepSignal toNextStepSignal { get; set; }
    [Inject] public HairSalonPlayCompletePSSignal completePsSignal { get; set; }
    [Inject] public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

    private GameObject itemObj;
    private HairSalonRoleControl salonRoleControl;
    /// <summary>
    /// Hue read once from the 2D image's material and copied onto each curled zone's material.
    /// </summary>
    private Color selfColor;
    /// <summary>
    /// Cleared when a curl triggers, so the drag end called from MoveTransform leaves the 2D image
    /// hidden.
    /// </summary>
    private bool canPlayAnim = true;

    protected override void Start()
    {
        base.Start();
        // Holds curlyAnimList and hairAnim, which this view shares with the role.
        salonRoleControl = GetComponentInParent<HairSalonRoleControl>();
        var mat = baseImg.material;
        selfColor = mat.GetColor("_Hue");
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!enableDrag) return;

        base.OnCCDragStart(eventData);

        // The model is created hidden, and the first drag move decides whether to show it.
        Load3DItem();
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!enableDrag) return;

        base.OnCCDragMove(eventData);
        if (IsOutFrame())
        {
            // When IsOutFrame returns true, the flat image shows and the 3D model hides; otherwise
            // the reverse.
            baseImg.enabled = true;
            if (itemObj != null) itemObj.SetActive(false);
        }
        else
        {
            baseImg.enabled = false;
            if (itemObj != null) itemObj.SetActive(true);
        }

        MoveTransform(eventData);
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        if (canPlayAnim)
            baseImg.enabled = true;
        else
            baseImg.enabled = false;
        if (itemObj != null) itemObj.SetActive(false);

        // Returns the role to standby only when no zone has been curled yet.
        if (salonRoleControl.curlyAnimList.Count == 0)
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);
    }

    void Load3DItem()
    {
        if (itemObj == null)
        {
            // Created only on the first drag, or again after a curl has destroyed it; otherwise
            // the existing model is just hidden.
            itemObj = TallenorLoad.Instantiate(m_3DItemName, itemObjParent, TallenorLoad.TransStayOption.Local);
            itemObj.SetActive(false);
        }
        else
        {
            itemObj.SetActive(false);
        }
    }

    bool IsOutFrame()
    {
        return CCCollider.GetHitEnable(m_Collider, Input.mousePosition, m_UICamera);
    }

    void MoveTransform(PointerEventData eventData)
    {
        Ray mainRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Solves for where the pointer ray meets the plane z = -0.23; for example, origin z = -1
        // and direction z = 1 gives t = 0.77.
        float t = (-0.23f - mainRay.origin.z) / mainRay.direction.z;
        Vector3 newPos = mainRay.GetPoint(t);
        // Keeps the model from sinking below height 0.15.
        if (newPos.y < 0.15f) newPos.y = 0.15f;
        // A curl destroys the 3D curler; a drag still held after it moves nothing.
        if (itemObj == null) return;
        itemObj.transform.position = newPos;

        // The three zones share the y band 1.215 to 1.27 and split x at -0.02 and 0.035; for
        // example, (0, 1.24) hits hair_02. Each zone triggers at most once because it must be
        // absent from the list.
        if (newPos.x < -0.02f && newPos.x > -0.075f && newPos.y > 1.215f && newPos.y < 1.27f &&
            !salonRoleControl.curlyAnimList.Contains("hair_01"))
        {
            salonRoleControl.curlyAnimList.Add("hair_01");
            canPlayAnim = false;
            Destroy(itemObj);
            // Disabling drag first makes later move and start callbacks return early until
            // PlayCurlyAnim turns it back on.
            enableDrag = false;
            OnCCDragEnd(eventData);
            StartCoroutine(PlayCurlyAnim("hair_01"));
            mask.SetActive(true);
            mats[0].SetColor("_Hue", selfColor);
            return;
        }

        if (newPos.x < 0.035f && newPos.x > -0.02f && newPos.y > 1.215f && newPos.y < 1.27f &&
            !salonRoleControl.curlyAnimList.Contains("hair_02"))
        {
            salonRoleControl.curlyAnimList.Add("hair_02");
            canPlayAnim = false;
            Destroy(itemObj);
            enableDrag = false;
            OnCCDragEnd(eventData);
            StartCoroutine(PlayCurlyAnim("hair_02"));
            mask.SetActive(true);
            mats[1].SetColor("_Hue", selfColor);
            return;
        }

        if (newPos.x < 0.085f && newPos.x > 0.035f && newPos.y > 1.215f && newPos.y < 1.27f &&
            !salonRoleControl.curlyAnimList.Contains("hair_03"))
        {
            salonRoleControl.curlyAnimList.Add("hair_03");
            canPlayAnim = false;
            Destroy(itemObj);
            enableDrag = false;
            OnCCDragEnd(eventData);
            StartCoroutine(PlayCurlyAnim("hair_03"));
            mask.SetActive(true);
            mats[2].SetColor("_Hue", selfColor);
            return;
        }
    }

    IEnumerator PlayCurlyAnim(string name)
    {
        // Stops the image from taking pointer input while the animation plays.
        baseImg.raycastTarget = false;
        baseImg.enabled = false;
        salonRoleControl.hairAnim.Play(name);
        // Polls each frame until the named clip stops.
        while (salonRoleControl.hairAnim.IsPlaying(name))
        {
            yield return new WaitForEndOfFrame();
        }

        TallenorAudio.StopOnTarget(gameObject);

        // Three entries means every zone has been curled, so the finishing oil sequence runs only
        // after the last curl.
        if (salonRoleControl.curlyAnimList.Count == 3)
        {
            HairSalonData.Instance.oil = TallenorLoad.Instantiate("salon_oil", null, TallenorLoad.TransStayOption.Local);
            CCAction.MoveLocalX(HairSalonData.Instance.oil, 0f, 1f, LeanTweenType.linear);
            HairSalonData.Instance.oil.transform.SetParent(roleControl.CurRole.transform);
            // Timed waits: 1 s for the slide-in, 0.5 s before the particles start, and 2.5 s of
            // oil before cleanup.
            yield return new WaitForSeconds(1f);
            var oilAnim = HairSalonData.Instance.oil.GetComponent<Animation>();
            oilAnim.Play();
            yield return new WaitForSeconds(0.5f);
            oilPS.Play();
            yield return new WaitForSeconds(2.5f);
            TallenorAudio.StopOnTarget(HairSalonData.Instance.oil);
            oilPS.Stop();
            Destroy(HairSalonData.Instance.oil);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Look, true);

            salonRoleControl.hairAnim.Play("hair_putdownhair");
            yield return new WaitForSeconds(3.1f);
            // Completion fires 3.1 s into the put-down clip, before it finishes.
            completePsSignal.Dispatch(HairsalonCategory.Curler);
            while (salonRoleControl.hairAnim.IsPlaying("hair_putdownhair"))
            {
                yield return new WaitForEndOfFrame();
            }

            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);
            toNextStepSignal.Dispatch(HairsalonCategory.Curler);
        }

        mask.SetActive(false);
        // Drag is re-enabled after every curl, including the last.
        enableDrag = true;
    }
}
