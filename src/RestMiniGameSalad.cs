/*
 * Runs the salad-making minigame as a step machine held in crt_step, going Cut, Drag, Cheese,
 * SaladSauce, then Decorate. Swipe and drag gesture signals reach ProcessSwipeGesture and
 * onDragGestureHandler, which act only on the current step. Coroutines play each step's animation
 * and move the model camera with LeanTween, then advance crt_step and show the next tip.
 * playProgress and isPlayAni are shared across steps and are reset at hand-over. Start must run
 * before StartGame, which begins the first cut; item-panel drops arrive through
 * AddItemModelHandler once the bowl collider is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using Game;
using ZenmeNia;

/// <summary>
/// 意大利沙拉
/// </summary>
public class RestMiniGameSalad : GameView
{
    [Inject]
    public ZenmeNia.DragGestureSignal dragGestureSignal { get; set; }

    [Inject]
    public ZenmeNia.SwipeGestureSignal swipeGestureSignal { get; set; }

    [Inject]
    public MiniGameDragSignal minigameDragSignal { get; set; }

    [Inject]
    public MinigameItemPanelControlSignal itemPanelControl { get; set; }

    [Inject]
    public RestaurantGameData gameData { get; set; }

    [Inject]
    public ShowOKButtonSignal showOkButtonSignal { get; set; }

    [Inject]
    public ControlTipsControl TipsControl { get; set; }

    [Inject]
    public SoundManager soundManager { get; set; }

    [Inject]
    public ShowGuideClikSignal ShowGuideClikSignal { get; set; }

    public GameObject foodParent;
    public GameObject modelParent;
    public Camera modelCamera;

    /// <summary>
    /// These are the cut clips in play order, shared by the knife and the vegetables. cutIndex
    /// indexes this array, and cutting ends when cutIndex reaches the last entry, index 5.
    /// </summary>
    string[] CutAniNames = new string[]{"enter","first","second","third","fouth","end"};
    int cutIndex = 0;
    /// <summary>
    /// True while a cut or sauce coroutine runs; gestures that would start another one are ignored
    /// meanwhile.
    /// </summary>
    bool isPlayAni = false;
    public GameObject VegetablesModel;
    public GameObject BoardModel;
    public GameObject KnifeModel;
    public GameObject BowlModel;
    public GameObject cheesePeeler;
    public GameObject cheeseModel;
    public GameObject cheeseAni;
    /// <summary>
    /// Vegetable pieces collected in StartDrag. DragKnife tests them against the bowl top and
    /// copies them when the cheese step starts.
    /// </summary>
    List<GameObject> veget_parts = new List<GameObject>();
    public GameObject SaladSauceModel;

    enum SaladStep
    {
        None,
        Cut,        //切蔬菜
        Drag,       //拖动刀
        Cheese,
        SaladSauce,
        Decorate,   //装饰
        Finish,
    }

    /// <summary>
    /// Every gesture handler branches on this value, so assigning it is what moves the game to its
    /// next stage.
    /// </summary>
    SaladStep crt_step;

    /// <summary>
    /// Subscribes the handlers and puts the model camera at its starting pose. Depth clear flags
    /// clear only the depth buffer, so earlier cameras' output stays behind the models.
    /// </summary>
    protected override void OnRegister()
    {
        base.OnRegister();
        minigameDragSignal.AddListener(AddItemModelHandler);
        swipeGestureSignal.AddListener(ProcessSwipeGesture);
        dragGestureSignal.AddListener(onDragGestureHandler);
        modelCamera = modelParent.GetComponentInChildren<Camera>();
        modelCamera.transform.localPosition = modelCamFromPos;
        modelCamera.transform.localEulerAngles = modelCamFromAngles;
        modelCamera.clearFlags = CameraClearFlags.Depth;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        modelParent = null;
        foodParent = null;
        modelCamera = null;
        dragGestureSignal.RemoveListener(onDragGestureHandler);
        swipeGestureSignal.RemoveListener(ProcessSwipeGesture);
        minigameDragSignal.RemoveListener(AddItemModelHandler);
    }

    Camera UICamera;
    /// <summary>
    /// These are fallback screen X limits for the knife. Start replaces them with the projected x
    /// of the "left" and "right" markers under the model camera's parent.
    /// </summary>
    float KnifeScreenMinX = 80;
    float KnifeScreenMaxX = 300;
    
    void Start()
    {
        UICamera = GameObject.Find("Camera_UI").GetComponent<Camera>();
        // The markers are projected through the UI camera, so the limits are in that camera's
        // screen pixels.
        KnifeScreenMinX = UICamera.WorldToScreenPoint(modelCamera.transform.parent.FindChild("left").transform.position).x;
        KnifeScreenMaxX = UICamera.WorldToScreenPoint(modelCamera.transform.parent.FindChild("right").transform.position).x;

        BowlModel.SetActive(false);
        cheeseAni.SetActive(false);
        cheeseModel.SetActive(false);
        cheesePeeler.SetActive(false);
        // Keeps the cheese's original scale, because slicing shrinks the cheese relative to it.
        cheeseScale = cheeseModel.transform.localScale;
        SaladSauceModel.SetActive(false);
        KnifeModel.SetActive(false);
        VegetablesModel.SetActive(false);
        crt_step = SaladStep.Cut;
        // saladDecorate lives on shared game data. It is emptied or created here so each round
        // starts with no recorded decorations, and AddItemModelHandler relies on it not being
        // null.
        if (gameData.saladDecorate != null)
            gameData.saladDecorate.Clear();
        else
            gameData.saladDecorate = new List<int>();
    }

    /// <summary>
    /// Called after Start. Because cutIndex is still 0, this plays the opening "enter" clip.
    /// </summary>
    public void StartGame()
    {
        KnifeModel.SetActive(true);
        VegetablesModel.SetActive(true);
        StartCoroutine(StartCut());
    }

    void HideTip()
    {
        TipsControl.Dispatch(RestaurantTipType.None, false);
    }

    void ProcessSwipeGesture(SwipeGesture pGesture)
    {
        if (crt_step == SaladStep.Cut)
        {
            // A swipe counts only when no cut animation is running and cuts remain. Keeping
            // cutIndex below 5 keeps StartCut's array access in range.
            if (!isPlayAni && cutIndex < CutAniNames.Length - 1)
            {
                // The clips "first" to "third" (cutIndex 0 to 2 before the increment) need a
                // downward swipe, and "fouth" and "end" need a rightward one. For example, a Down
                // swipe at cutIndex 2 raises it to 3 and plays "third".
                if (cutIndex < 3)//竖方向
                {
                    if (pGesture.Direction == FingerGestures.SwipeDirection.Down
                        || pGesture.Direction == FingerGestures.SwipeDirection.LowerRightDiagonal
                        || pGesture.Direction == FingerGestures.SwipeDirection.LowerLeftDiagonal)
                    {
                        cutIndex++;
                        StartCoroutine(StartCut());
                    }
                    
                }
                else//横方向
                {
                    if (pGesture.Direction == FingerGestures.SwipeDirection.Right)
                    {
                        cutIndex++;
                        StartCoroutine(StartCut());
                    }
                }
            }

        }
        else if (crt_step == SaladStep.Drag)
        {
            // Any leftward swipe starts one knife push. DoKnifeAnim's inKnifeAnim flag drops
            // swipes that arrive while a push is still running.
            switch (pGesture.Direction)
            {
                case FingerGestures.SwipeDirection.Left:
                case FingerGestures.SwipeDirection.UpperLeftDiagonal:
                case FingerGestures.SwipeDirection.LowerLeftDiagonal:
                    StartCoroutine(DoKnifeAnim());
                    HideTip();
                    break;
            }

        }
    }

    bool inKnifeAnim = false;
    /// <summary>
    /// Slides the knife from KnifeFromPos to KnifeEndPos over one second. It then waits for
    /// DragKnife's 0.4-second check before putting the knife back, so one push lasts about 1.4
    /// seconds.
    /// </summary>
    IEnumerator DoKnifeAnim()
    {
        if (inKnifeAnim)
            yield break;

        inKnifeAnim = true;

        KnifeModel.transform.localPosition = KnifeFromPos;
        //Sound
        TallenorAudio.PlaySound("sound_effect/5.05", false);
        LeanTween.moveLocal(KnifeModel, KnifeEndPos, 1);
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(DragKnife());

        KnifeModel.transform.localPosition = KnifeFromPos;
        inKnifeAnim = false;
    }

    void onDragGestureHandler(DragGesture pDragGesture)
    {
        if (crt_step == SaladStep.Cut)
        {
            switch (pDragGesture.Phase)
            {
                // The tips shown after cut 0 and after cut 3 are hidden as soon as the player
                // starts a drag.
                case ContinuousGesturePhase.Started:
                    if (cutIndex == 0)
                        HideTip();
                    else if (cutIndex == 3)
                        HideTip();
                    break;
            }
        }
        else if (crt_step == SaladStep.Cheese)
        {
            Animation ani = cheeseAni.GetComponent<Animation>();
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    HideTip();
                    // Resumes the slicing clip where the last drag left it, because playProgress
                    // holds the clip's normalizedTime.
                    ani["slicing_cheese02"].normalizedTime = playProgress;
                    ani.Play();
                    cheeseModel.transform.FindChild("Particle_cheese").transform.GetComponent<ParticleSystem>().Play();
                    break;
                case ContinuousGesturePhase.Updated:
                    Vector3 pos = cheeseModel.transform.localPosition;
                    float dragSpeed = 0.3f;
                    // The cheese moves opposite to the finger's x delta, scaled by 0.3 and clamped
                    // to -8..11 in local units.
                    pos.x -= pDragGesture.DeltaMove.x * dragSpeed;
                    //限制拖动范围
                    pos.x = Mathf.Clamp(pos.x, -8f, 11f);
                    cheeseModel.transform.localPosition = pos;
                    
                    // Progress is read from the clip itself, which keeps playing while the finger
                    // is down, and not from the drag distance.
                    playProgress = ani["slicing_cheese02"].normalizedTime;
                    
                    Vector3 scale = new Vector3(cheeseScale.x, cheeseScale.y, cheeseScale.z);
                    // Depth shrinks linearly to half as the clip advances; at progress 0.6, z
                    // becomes cheeseScale.z * 0.7.
                    scale.z = cheeseScale.z * (1 - 0.5f * playProgress);
                    cheeseModel.transform.localScale = scale;

                    if (!soundManager.IsClipPlaying("Sounds/sound_effect/5.06", SoundLayer.Main))
                    {
                        //播放音效
                        TallenorAudio.PlaySound("sound_effect/5.06", false);
                    }
                    
                    // Reaching 95% of the clip counts as done. playProgress is zeroed first so the
                    // sauce step starts from zero.
                    if (playProgress >= 0.95f)
                    {
                        //完成
                        playProgress = 0;
                        FinishCheese();                       
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    // When the finger lifts, this saves progress for the next Started phase and
                    // stops the clip, the particles and the sound.
                    playProgress = ani["slicing_cheese02"].normalizedTime;
                    ani.Stop();
                    cheeseModel.transform.FindChild("Particle_cheese").transform.GetComponent<ParticleSystem>().Stop();
                    TallenorAudio.StopSound();
                    break;
            }

        }
        else if (crt_step == SaladStep.SaladSauce)
        {
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // isCanDrag limits Updated handling to drags that began while this step was
                    // active.
                    isCanDrag = true;
                    HideTip();
                    break;
                case ContinuousGesturePhase.Updated:
                    if (isCanDrag)
                    {
                        // Once progress is full, further updates do nothing.
                        if (playProgress >= 1)
                            return;
                        // Progress is the straight-line distance from the drag start divided by
                        // 100, clamped to 0..1, so a 60-unit drag gives 0.6. The value only ever
                        // rises, so a shorter later drag cannot lower it.
                        float distaceFlag = 100f;
                        float distance = Vector2.Distance( pDragGesture.Position, pDragGesture.StartPosition);
                        float pro = distance / distaceFlag;
                        pro = Mathf.Clamp(pro, 0, 1);
                        if (playProgress < pro)
                        {
                            playProgress = pro;
                            if (!isPlayAni)
                            {
                                // Starts a short sauce playback only if none is running. Updates
                                // that arrive meanwhile just raise playProgress, which
                                // PlaySaucePro reads after its two frames.
                                StartCoroutine(PlaySaucePro());
                            }
                        }
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    isCanDrag = false;
                    break;

            }
        }
    }

    bool isCanDrag = false;
    float playProgress = 0;
    Vector3 pos1;
    Vector3 pos2;
    /// <summary>
    /// Plays CutAniNames[cutIndex] on both the knife and the vegetables. isPlayAni stays set for
    /// the knife clip's full length, which blocks new cuts. When "end" finishes, the game switches
    /// to the Drag step.
    /// </summary>
    IEnumerator StartCut()
    {
        isPlayAni = true;
        string aniName = CutAniNames[cutIndex];
        TipsControl.Dispatch(RestaurantTipType.None, false);
        GameObject[] cuts = new GameObject[]{KnifeModel,VegetablesModel};
        foreach (GameObject go in cuts)
        {
            Animation ani = go.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play(aniName);
                //Sound
                if (cutIndex != 0)
                    TallenorAudio.PlaySound("sound_effect/5.03", false);
            }
        }

        Animation knifeAnim = cuts[0].GetComponent<Animation>();
        // The two waits add up to the knife clip's whole length, 30% and then 70%.
        yield return new WaitForSeconds(knifeAnim[aniName].clip.length * 0.3f);
        yield return new WaitForSeconds(knifeAnim[aniName].clip.length * 0.7f);

        // The vertical-cut hint follows the opening clip, and the horizontal hint follows the
        // third cut, where the swipe direction changes.
        if (cutIndex == 0)
            TipsControl.Dispatch(RestaurantTipType.SaladCutVertical, true);
        else if (cutIndex == 3)
        {
            TipsControl.Dispatch(RestaurantTipType.SaladCutHorizontal, true);
        }
        isPlayAni = false;
        // cutIndex reaches 5 only after the fifth accepted swipe, so this branch runs once.
        if (cutIndex >= CutAniNames.Length - 1)
        {
            crt_step = SaladStep.Drag;
            StartCoroutine(StartDrag());
        }
    }

    /// <summary>
    /// Moves each vegetable piece that has a collider onto the board, then shrinks and tilts the
    /// board while the bowl rises into view. After 0.5 seconds the pieces are parented under the
    /// bowl with gravity on, so knife pushes can move them.
    /// </summary>
    IEnumerator StartDrag()
    {
        playProgress = 0;
        float time = 0.5f;
        //开始动画
        Collider[] colliders = VegetablesModel.transform.GetComponentsInChildren<Collider>();
        foreach (Collider pieceCollider in colliders)
        {
            // Reparenting keeps the pieces visible after VegetablesModel, their former parent, is
            // hidden.
            pieceCollider.transform.SetParent(BoardModel.transform);
            veget_parts.Add(pieceCollider.gameObject);
        }

        VegetablesModel.SetActive(false);
        LeanTween.scale(BoardModel, BoardModel.transform.localScale * 0.75f, time);
        LeanTween.rotateLocal(BoardModel.transform.parent.gameObject, new Vector3(0, 0, -45), time);
        LeanTween.moveLocal(BoardModel.transform.parent.gameObject, new Vector3(-0.13f, 0.118f, 0), time);
        BowlModel.SetActive(true);
        GameObject bowlParent = BowlModel.transform.parent.gameObject;
        // The bowl parent starts at y -100, then tweens to -80 while scaling by 1.4.
        bowlParent.transform.localPosition = new Vector3(0, -100f, 0);
        LeanTween.moveLocal(bowlParent, new Vector3(0, -80f, 0), time);
        LeanTween.scale(bowlParent, bowlParent.transform.localScale * 1.4f, time);
        yield return new WaitForSeconds(time);
        foreach (GameObject part in veget_parts)
        {
            Collider pieceCollider = part.GetComponent<Collider>();
            pieceCollider.enabled = true;
            pieceCollider.gameObject.transform.SetParent(BowlModel.transform);
            pieceCollider.GetComponent<Rigidbody>().useGravity = true;
        }

        KnifeModel.transform.localPosition = KnifeFromPos;
        KnifeModel.transform.localRotation = Quaternion.Euler(new Vector3(-44.5f, 88, 91));
        KnifeModel.transform.localScale = new Vector3(0.7f, 1.6f, 1.5f);
        // Enables the knife's collider for the push phase.
        KnifeModel.GetComponent<Collider>().enabled = true;
        TipsControl.Dispatch(RestaurantTipType.SaladDragLeft, true);
    }

    /// <summary>
    /// Waits 0.4 seconds after a push, then treats the board as cleared when no piece's local z is
    /// above the BowlTop marker's z. If cleared, it moves to Cheese, hides the board and the knife,
    /// and for each piece disables its collider, removes its Rigidbody and adds a copy raised 0.3
    /// in local z.
    /// </summary>
    IEnumerator DragKnife()
    {
        yield return new WaitForSeconds(0.4f);
        // An earlier push may already have finished the drag step.
        if (crt_step != SaladStep.Drag)
            yield break;
        bool isAllDrop = true;
        Vector3 topPos = BowlModel.transform.FindChild("BowlTop").transform.localPosition;
        foreach (GameObject part in veget_parts)
        {
            // The pieces sit under BowlModel, so positions are compared in the bowl's space. One
            // piece above the top is enough to keep waiting.
            if (part.transform.localPosition.z > topPos.z)
            {

                isAllDrop = false;
                break;
            }
        }
        if (isAllDrop)
        {
            StopCoroutine(DragKnife());
            crt_step = SaladStep.Cheese;
            BoardModel.SetActive(false);
            KnifeModel.SetActive(false);
            foreach (GameObject part in veget_parts)
            {
                Collider pieceCollider = part.GetComponent<Collider>();
                pieceCollider.enabled = false;
                Destroy(pieceCollider.GetComponent<Rigidbody>());
                // Destroy is deferred to the end of the frame, so the copy still inherits a
                // Rigidbody; the copy's own Rigidbody is removed below.
                GameObject go = Instantiate(pieceCollider.gameObject, pieceCollider.transform.position, pieceCollider.transform.rotation);
                go.transform.SetParent(pieceCollider.transform.parent);
                go.transform.localScale = pieceCollider.transform.localScale;

                Vector3 pos = go.transform.localPosition;
                pos.z += 0.3f;
                go.transform.localPosition = pos;
                Destroy(go.GetComponent<Rigidbody>());
            }
            StartCoroutine(StartCheese());
        }
    }

    /// <summary>
    /// Casts a ray from the model camera through a screen point and reports whether the first
    /// collider hit has the given name. It returns false when nothing is hit.
    /// </summary>
    bool check(Vector2 pScreenPos, string hitName)
    {
        Ray ray = modelCamera.ScreenPointToRay(pScreenPos);
        //判断点中的点
        Debug.DrawRay(ray.origin, ray.direction * 30f, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            return hit.transform.name == hitName;
        }
        return false;
    }

    /// <summary>
    /// Tweens the model camera to the cheese view over 0.5 seconds, then shows the tip and the
    /// cheese objects that the Cheese drag branch moves.
    /// </summary>
    IEnumerator StartCheese()
    {
        float time = 0.5f;
        //model_camera
        LeanTween.moveLocal(modelCamera.gameObject, modelCamEndPos, time);
        LeanTween.rotateLocal(modelCamera.gameObject, modelCamEndAngles, time);
        yield return new WaitForSeconds(time);
        TipsControl.Dispatch(RestaurantTipType.SaladCheeseLeftRight, true);
        cheeseAni.SetActive(true);
        cheeseModel.SetActive(true);
        cheesePeeler.SetActive(true);
    }

    /// <summary>
    /// Switches to SaladSauce so later cheese drag updates are ignored. The peeler and the cheese
    /// then slide to local x 200 over one second, and the slicing animation is disabled.
    /// </summary>
    void FinishCheese()
    {
        crt_step = SaladStep.SaladSauce;
        playProgress = 0;
        cheeseModel.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
        LeanTween.moveLocalX(cheesePeeler, 200, 1);
        LeanTween.moveLocalX(cheeseModel, 200, 1);
        cheeseAni.GetComponent<Animation>().enabled = false;
        TallenorAudio.StopSound();
        StartCoroutine(StartSalad());
    }

    /// <summary>
    /// Shifts the bowl parent 20 units along x and turns it to 345 degrees on Y, then shows the
    /// sauce model and its drag tip.
    /// </summary>
    IEnumerator StartSalad()
    {
         float time = 0.5f;
        GameObject bowlParent = BowlModel.transform.parent.gameObject;
        LeanTween.moveLocalX(bowlParent, bowlParent.transform.localPosition.x + 20, time);
        LeanTween.rotateY(bowlParent, 345, time);
        yield return new WaitForSeconds(time);
        TipsControl.Dispatch(RestaurantTipType.SaladSauceLeft, true);
        SaladSauceModel.SetActive(true);
    }

    /// <summary>
    /// Plays the pour clip from 0.1 + 0.2 × progress for two frames, giving one short burst per
    /// drag update; progress 0.5, for example, starts the clip at 0.2. Only at full progress does
    /// the clip run for half its length, after which decoration opens.
    /// </summary>
    IEnumerator PlaySaucePro()
    {
        isPlayAni = true;
        Animation ani = SaladSauceModel.GetComponent<Animation>();
        ani["slicing_sauce"].normalizedTime = 0.1f + playProgress * 0.2f;
        ani.Play();
        TallenorAudio.PlaySound("sound_effect/5.07", false);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (playProgress < 1)
            ani.Stop();
        else
        {
            yield return new WaitForSeconds(ani.clip.length * 0.5f);
            // Progress is checked again after the wait; this is the only place StartDecorate is
            // started.
            if (playProgress >= 1)
                StartCoroutine(StartDecorate());
        }
        isPlayAni = false;
    }

    /// <summary>
    /// Enables the bowl's mesh collider that AddItemModelHandler raycasts against, moves the camera
    /// to the overhead view, and then opens the item panel.
    /// </summary>
    IEnumerator StartDecorate()
    {
        crt_step = SaladStep.Decorate;
        BowlModel.transform.FindChild("bowl_collider").GetComponent<MeshCollider>().enabled = true;
        yield return new WaitForEndOfFrame();
        float time = 0.5f;
        LeanTween.moveLocal(modelCamera.gameObject, modelCamOverPos, time);
        LeanTween.rotateLocal(modelCamera.gameObject, modelCamOverAngles, time);
        yield return new WaitForSeconds(time);
        TipsControl.Dispatch(RestaurantTipType.SaladDecorateLeftDown, true);
        itemPanelControl.Dispatch(true, 0);
    }


    int addDecorateNum = 0;
    /// <summary>
    /// Places a decoration where a ray from the drop point hits "bowl_collider", facing along the
    /// surface normal. An empty resource name places nothing. Each index is recorded only once in
    /// saladDecorate, but every successful drop counts, and from the tenth drop on each drop
    /// dispatches the guide signal.
    /// </summary>
    void AddItemModelHandler(FoodType type, int index, Vector3 pScreenPos)
    {
        string res_name = type.GetFoodDecorateName(index);
        if (string.IsNullOrEmpty(res_name))
            return;

        if (gameData.foodAddDecoreate == null)
        {
            // One container under the bowl holds all decorations. It is created lazily, kept on
            // gameData, scaled by 20 and raised 1.4 along local z.
            gameData.foodAddDecoreate = new GameObject("decorate");
            gameData.foodAddDecoreate.transform.SetParent(BowlModel.transform);
            gameData.foodAddDecoreate.transform.localScale = Vector3.one * 20;
            gameData.foodAddDecoreate.transform.localPosition = Vector3.forward * 1.4f;
            gameData.foodAddDecoreate.transform.localEulerAngles = Vector3.zero;
        }

        Ray ray = modelCamera.ScreenPointToRay(pScreenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.transform.name == "bowl_collider")
            {
                if (!gameData.saladDecorate.Contains(index))
                    gameData.saladDecorate.Add(index);
                GameObject point_go = TallenorLoad.InstantiateOrCreate(res_name, gameData.foodAddDecoreate.transform, TallenorLoad.TransStayOption.Non);
                point_go.transform.position = hit.point;
                point_go.transform.forward = hit.normal;
                gameData.foodAddDecoreate.SetLayer(BowlModel.layer);
                showOkButtonSignal.Dispatch();
                TallenorAudio.PlaySound(TallenorAudioID.Button_Click_02, false);

                addDecorateNum ++;
                if(addDecorateNum>=10){
                    ShowGuideClikSignal.Dispatch(true);
                }
            }
        }
    }

    /// <summary>
    /// These are the start and end of a knife push in the knife's parent space.
    /// </summary>
    Vector3 KnifeFromPos = new Vector3(-0.1818f, 0.1848f, 0);
    Vector3 KnifeEndPos = new Vector3(-0.0398f, 0.0404f, 0.0013f);

    /// <summary>
    /// These are the model camera poses: the start pose from OnRegister, the cheese view from
    /// StartCheese, and below them the decorate view from StartDecorate.
    /// </summary>
    Vector3 modelCamFromPos = new Vector3(0, 628, 364);
    Vector3 modelCamFromAngles = new Vector3(60, 180, 0);
    Vector3 modelCamEndPos = new Vector3(0, 281f, 480f);
    Vector3 modelCamEndAngles = new Vector3(29.5f, -180f, 0f);

    Vector3 cheeseScale;

    //装饰时相机
    Vector3 modelCamOverPos = new Vector3(-9, 455, 289);
    Vector3 modelCamOverAngles = new Vector3(59, -180, 0);
}
