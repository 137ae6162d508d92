/*
 * Runs a pizza-making mini-game as a chain of steps: smearing sauce by dragging over the dough,
 * spreading cheese by dragging sideways, dropping toppings, an automatic bake, and swipe-driven
 * cutting. Signals registered in AddListeners route drag, swipe, next-step and item-drop input to
 * handlers, and each handler checks curStep before acting. SwitchToStep is the only method that
 * assigns curStep; it also clears the shared completion flag m_finisehd and starts LeanTween
 * moves, and canControl is set true again only in their completion callbacks. The bake runs as a
 * coroutine timed against the oven's animation clips and then switches to cutting, where each
 * swipe plays the next cut clip until the last one dispatches closeGameSignal.
 */
using System.Collections;
using UnityEngine;
using ZenmeNia;

public class RestMiniGamePizza : TabTale.GameView
{
    //代码中的PaintKit使用，用与绘制
    TallenorMakeupPaintKit paintKit;
    [SerializeField]
    GameObject pizza_Root;
    [SerializeField]
    GameObject pizza_Pasta;
    [SerializeField]
    GameObject pizza_spoon;
    [SerializeField]
    Texture2D pizza_tomato;
    [SerializeField]
    GameObject foodParent;
    [SerializeField]
    GameObject modelParent;
    [SerializeField]
    Camera modelCamera;
    [SerializeField]
    GameObject cheese_Root;
    [SerializeField]
    GameObject pizza_cheese_model;
    [SerializeField]
    GameObject cheese_model;
    [SerializeField]
    GameObject bakeOject;
    [SerializeField]
    GameObject cutPanel;


    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
    [Inject]
    public NextStepButtonControlSignal nextStepSignal { get; set; }
    [Inject]
    public NextStepClickSignal nextStepClickSignal { get; set; }
    [Inject]
    public MinigameItemPanelControlSignal itemPanelControl { get; set; }
    [Inject]
    public MiniGameDragSignal minigameDragSignal { get; set; }
    [Inject]
    public RestaurantGameData gameData { get; set; }
    [Inject]
    public ShowOKButtonSignal showOkButtonSignal { get; set; }
    [Inject]
    public SwipeGestureSignal swipeGestureSignal { get; set; }
    [Inject]
    public CloseGameSignal closeGameSignal { get; set; }
    [Inject]
    public ControlTipsControl TipsControl { get; set; }
    [Inject]
    public TabTale.SoundManager soundManager { get; set; }


    protected override void AddListeners()
    {
        base.AddListeners();
        // Each handler added here is removed in RemoveListeners with the same delegate, so both
        // lists must be changed together.
        dragGestureSignal.AddListener(onDragGestureHandler);
        nextStepClickSignal.AddListener(OnNextStepClick);
        minigameDragSignal.AddListener(AddItemModelHandler);
        swipeGestureSignal.AddListener(ProcessSwipeGesture);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        dragGestureSignal.RemoveListener(onDragGestureHandler);
        nextStepClickSignal.RemoveListener(OnNextStepClick);
        minigameDragSignal.RemoveListener(AddItemModelHandler);
        swipeGestureSignal.RemoveListener(ProcessSwipeGesture);
    }

    /// <summary>
    /// Offset added to the drag's screen position before the smear raycast against the dough.
    /// </summary>
    public Vector2 Pos = Vector2.zero;
    CookPizzaStep curStep;
    /// <summary>
    /// Target UV points that the sauce must reach; each one is removed when a painted point lands
    /// near it, and an empty list means the sauce is done.
    /// </summary>
    System.Collections.Generic.List<Vector2> m_PaintPosList = null;
    Collider pizzaCollider;
    /// <summary>
    /// Compared with a squared distance in UV space, so 0.008 allows a radius of about 0.089 around
    /// each target point.
    /// </summary>
    float checkDistance = 0.008f;
    
    protected override void Start()
    {
        base.Start();
        InitPaint();
        InitPaintPos();
        // The collider must be found before any drag arrives, because both the smear raycast and
        // the topping name check use it.
        pizzaCollider = pizza_Pasta.GetComponentInChildren<Collider>();
        SwitchToStep(CookPizzaStep.Smear);
        // Resets the pizza pose, which the Cheese and Decorate tweens later change.
        pizza_Root.transform.localPosition = new Vector3(0f, 0f, 0f);
        pizza_Root.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        // The original cheese scale is kept so the cheese step can shrink it relative to this base
        // rather than compounding each frame.
        cheeseAnim = pizza_cheese_model.GetComponent<Animation>();
        cheeseScale = cheese_model.transform.localScale;
        pizza_cheese_model.SetActive(false);
        cutPanel.SetActive(false);
        bakeOject.SetActive(false);
    }

    public void StartGame()
    {
        TipsControl.Dispatch(RestaurantTipType.Pizza_ketchup, true);
    }

    //初始化绘制计算所需数据
    private void InitPaintPos()
    {
        // Sixteen points on a 4x4 grid at 0.2 spacing cover the inside of the texture; every one
        // must be hit before the cheese step starts.
        m_PaintPosList = new System.Collections.Generic.List<Vector2>();
        m_PaintPosList.Add(new Vector2(0.2f, 0.2f));
        m_PaintPosList.Add(new Vector2(0.2f, 0.4f));
        m_PaintPosList.Add(new Vector2(0.2f, 0.6f));
        m_PaintPosList.Add(new Vector2(0.2f, 0.8f));

        m_PaintPosList.Add(new Vector2(0.4f, 0.2f));
        m_PaintPosList.Add(new Vector2(0.4f, 0.4f));
        m_PaintPosList.Add(new Vector2(0.4f, 0.6f));
        m_PaintPosList.Add(new Vector2(0.4f, 0.8f));


        m_PaintPosList.Add(new Vector2(0.6f, 0.2f));
        m_PaintPosList.Add(new Vector2(0.6f, 0.4f));
        m_PaintPosList.Add(new Vector2(0.6f, 0.6f));
        m_PaintPosList.Add(new Vector2(0.6f, 0.8f));

        m_PaintPosList.Add(new Vector2(0.8f, 0.2f));
        m_PaintPosList.Add(new Vector2(0.8f, 0.4f));
        m_PaintPosList.Add(new Vector2(0.8f, 0.6f));
        m_PaintPosList.Add(new Vector2(0.8f, 0.8f));
    }

    //初始化
    private void InitPaint()
    {
        paintKit = new TallenorMakeupPaintKit();
        MeshRenderer renderer = pizza_Pasta.GetComponentInChildren<MeshRenderer>();
        Material material = renderer.materials[0];
        // Paints into the first material of the dough renderer, on its _MainTex property.
        paintKit = new TallenorMakeupPaintKit(material, "_MainTex");
        paintKit.CurrentBrush = new TallenorMakeupBrush(Resources.Load<Texture2D>("brush/Pizza_brush"));
        // An 80x80 brush with points at most 30 apart, so a fast drag still leaves a continuous
        // stroke.
        paintKit.CurrentBrush.Size = new Vector2(80, 80);
        paintKit.CurrentBrush.PointMaxSpacing = new Vector2(30, 30);
        // A white mask leaves every part of the canvas paintable.
        paintKit.CurrentPaintMask = new TallenorMakeupMask(Texture2D.whiteTexture);
        // The tomato texture fills the canvas area, so painting reveals the sauce image under the
        // brush.
        paintKit.CurrentPattern = new TallenorMakeupPattern(pizza_tomato, TallenorMakeupPattern.FillMode.CanvasArea);
    }

    protected override void OnUnRegister()
    {
        paintKit.CleanTexture();
        base.OnUnRegister();
    }

    void HideTip()
    {
        TipsControl.Dispatch(RestaurantTipType.None, false);
    }

    void onDragGestureHandler(DragGesture pDragGesture)
    {   
        // Drags are handled only in the smear and cheese steps; the cut branch is empty because
        // cutting is driven by swipes.
        if (curStep == CookPizzaStep.Smear)
        {
            // Once all target points are reached, further drags are ignored.
            if (m_finisehd) return;
            HideTip();
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Updated:
                    {
                        // Casts only against the dough collider; a miss leaves hit.collider null
                        // and nothing is painted.
                        RaycastHit hit = CCCollider.GetColliderHit(modelCamera, pizzaCollider, pDragGesture.Position + Pos);
                        if (hit.collider != null)
                        {
                            // Starts the smear sound only if it is not already playing, so it is
                            // not restarted on every update.
                            if (!soundManager.IsClipPlaying("Sounds/sound_effect/spa_01_cleanser", TabTale.SoundLayer.Main))
                            {
                                TallenorAudio.PlaySound("sound_effect/spa_01_cleanser", false);
                            }
                            paintKit.IsEraseMode = false;
                            paintKit.Paint(hit.textureCoord);
                            // If the spoon has not moved since the last update, the finger is
                            // still and the sound is stopped.
                            if(pizza_spoon.transform.position == hit.point)
                            {
                                TallenorAudio.StopSound();
                            }
                            pizza_spoon.transform.position = hit.point;
                            // May set m_finisehd when this hit removes the last target point.
                            CheckHitOverPos(hit.textureCoord);

                            if (m_finisehd)
                            {
                                // The step switch clears m_finisehd; the brush is then enlarged to
                                // 500 and one last paint at the final hit point covers the
                                // remaining gaps.
                                SwitchToStep(CookPizzaStep.Cheese);
                                paintKit.CurrentBrush.SetSize(500);
                                paintKit.Paint(hit.textureCoord);
                                pizza.Play();
                                TallenorAudio.PlaySound("sound_effect/button_click_17", false);
                            }
                        }
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    TallenorAudio.StopSound();
                    break;
                default:
                    break;
            }
        }
        else if (curStep == CookPizzaStep.Cheese)
        {
            // canControl stays false until the tilt tween into the cheese pose completes.
            if (!canControl||m_finisehd) return;
            HideTip();
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // Resumes the grating clip from the progress saved when the previous drag
                    // ended.
                    cheeseAnim["cheese"].normalizedTime = playProgress;
                    cheeseAnim.Play();
                    cheese_model.transform.Find("Particle_cheese").transform.GetComponent<ParticleSystem>().Play();
                    break;
                case ContinuousGesturePhase.Updated:
                    {
                        Vector3 localPos = cheese_model.transform.localPosition;
                        float changeParam = 0.3f;
                        // Moves the cheese against the drag's x direction at 0.3 of the drag, then
                        // clamps to -8..11; for example a delta of 10 moves it 3 units left.
                        localPos.x -= pDragGesture.DeltaMove.x * changeParam;
                        localPos.x = Mathf.Clamp(localPos.x, -8f, 11f);
                        cheese_model.transform.localPosition = localPos;
                         
                        playProgress = cheeseAnim["cheese"].normalizedTime;
                        Vector3 localScale = new Vector3(cheeseScale.x, cheeseScale.y, cheeseScale.z);
                        // Shrinks depth linearly with clip progress: at 0.5 the z scale is 0.75 of
                        // the original, and at 0.95 it is 0.525.
                        localScale.z = cheeseScale.z * (1- 0.5f * playProgress);
                        cheese_model.transform.localScale = localScale;

                        if(!soundManager.IsClipPlaying("Sounds/sound_effect/5.06", TabTale.SoundLayer.Main))
                        {
                            TallenorAudio.PlaySound("sound_effect/5.06", false);
                        }
                        // Reaching 0.95 of the clip finishes the cheese step; SwitchToStep clears
                        // the flag again for Decorate.
                        if(playProgress>=0.95f)
                        {
                            m_finisehd = true;
                            cheese_model.transform.Find("Particle_cheese").transform.GetComponent<ParticleSystem>().Stop();
                            SwitchToStep(CookPizzaStep.Decorate);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    {
                        // Progress is read before Stop, because Unity's Animation.Stop rewinds the
                        // clip and would lose the position.
                        playProgress = cheeseAnim["cheese"].normalizedTime;
                        cheeseAnim.Stop();
                        TallenorAudio.StopSound();
                        cheese_model.transform.Find("Particle_cheese").transform.GetComponent<ParticleSystem>().Stop();
                    }
                    break;
                default:
                    break;
            }
        }
        else if(curStep == CookPizzaStep.Cut)
        {
        }
    }

    [Inject]
    public ShowGuideClikSignal ShowGuideClikSignal { get; set; }

    bool m_finisehd = false;
    private void CheckHitOverPos(Vector2 pTargetPos)
    {
        if (m_finisehd) return;
        
        // At most one target point is removed per call because of the break; for example a hit at
        // (0.25, 0.2) is 0.0025 from (0.2, 0.2), under 0.008, so that point is removed.
        for (int i = 0; i < m_PaintPosList.Count; i++)
        {
            if (Vector2.SqrMagnitude(m_PaintPosList[i] - pTargetPos) < checkDistance)
            {
                m_PaintPosList.RemoveAt(i);
                if (m_PaintPosList.Count == 0)
                {
                    if (!m_finisehd)
                        m_finisehd = true;
                }
                break;
            }
        }
    }

    Animation cheeseAnim;
    Vector3 cheeseScale;
    float playProgress;

    void SwitchToStep(CookPizzaStep step)
    {
        // Switching to the current step does nothing, so repeated triggers cannot restart its
        // tweens.
        if (curStep == step) return;
        curStep = step;
        // Every step starts with the completion flag cleared.
        m_finisehd = false;
        float animTime = 1f;
        switch (step)
        {
            case CookPizzaStep.Smear:
                pizza_spoon.SetActive(true);
                cheese_Root.SetActive(false);
                pizza_cheese_model.SetActive(false);
                break;
            case CookPizzaStep.Cheese:
                canControl = false;
                pizza_spoon.SetActive(false);
                pizza_cheese_model.SetActive(true);
                // Tilts the pizza by 32.6 degrees and lowers it over one second; the cheese and
                // control appear only after the move completes.
                LeanTween.rotateLocal(pizza_Root, new Vector3(360 - 32.6f, 0f, 0f), animTime);
                LeanTween.moveLocalY(pizza_Root, -39.6f, animTime).setOnComplete(() =>
                {
                    cheese_Root.SetActive(true);
                    canControl = true;
                    TipsControl.Dispatch(RestaurantTipType.SaladCheeseLeftRight, true);
                });
                break;
            case CookPizzaStep.Decorate:
                canControl = false;
                cheese_Root.SetActive(false);
                // Slides the pizza aside and levels it, then opens the topping panel once the
                // rotation completes.
                LeanTween.moveLocal(pizza_Root, new Vector3(20, 0f, 0f),animTime);
                LeanTween.rotateLocal(pizza_Root, new Vector3(0f, 0f, 0f), animTime).setOnComplete(() =>
                {
                    itemPanelControl.Dispatch(true, 0);
                    canControl = true;
                    TipsControl.Dispatch(RestaurantTipType.Pizza_Decorate, true);
                });
                break;

            case CookPizzaStep.Bake:
                // Hides the topping panel, next button and guide; pizza_Root stays hidden until
                // ShowBake places it inside the oven.
                itemPanelControl.Dispatch(false, 0);
                nextStepSignal.Dispatch(false);
                ShowGuideClikSignal.Dispatch(false);
                cheese_Root.SetActive(false);

                bakeOject.SetActive(true);
                pizza_Root.SetActive(false);
                StartCoroutine(ShowBake());
                break;

            case CookPizzaStep.Cut:
                canControl = false;
                pizza_Root.SetActive(false);
                bakeOject.SetActive(false);

                cutPanel.SetActive(true);
                // Index 0 is the "enter" cut clip, which StartCut plays as soon as the half-second
                // tweens complete.
                cutIndex = 0;
                animTime = 0.5f;
                LeanTween.moveLocal(cutPanel, new Vector3(0f, 0f, 0f), animTime);
                LeanTween.rotateLocal(cutPanel, new Vector3(0f, 0f, 0f), animTime).setOnComplete(() =>
                {
                    canControl = true;

                    StartCoroutine(StartCut());
                    pizzaCutter.SetActive(true);
                });
                
                break;
            default:
                break;
        }
    }

    void OnNextStepClick()
    {
        // Next-step clicks only advance from Decorate to Bake and are ignored in all other steps.
        if (curStep == CookPizzaStep.Decorate)
        {
            SwitchToStep(CookPizzaStep.Bake);
        }
    }

    int addDecorateNum = 0;
    void AddItemModelHandler(FoodType type, int index, Vector3 pScreenPos)
    {
        string name = type.GetFoodDecorateName(index);
        // Items with no decoration name for this index are ignored.
        if (string.IsNullOrEmpty(name)) 
            return;
        // The topping container is created once, parented to the dough and stored in the shared
        // game data.
        if (gameData.foodAddDecoreate == null)
        {
            gameData.foodAddDecoreate = new GameObject("decorate");
            gameData.foodAddDecoreate.transform.parent = pizza_Pasta.transform;
            gameData.foodAddDecoreate.transform.localScale = Vector3.one;
            gameData.foodAddDecoreate.transform.localPosition = Vector3.zero;
            gameData.foodAddDecoreate.transform.localEulerAngles = Vector3.zero;
        }
        Ray ray = modelCamera.ScreenPointToRay(pScreenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // The drop is accepted only when the first object hit has the same name as the dough
            // collider.
            if (hit.transform.name == pizzaCollider.name)
            {
                GameObject topping = TallenorLoad.InstantiateOrCreate(name, gameData.foodAddDecoreate.transform, TallenorLoad.TransStayOption.Non);
                topping.transform.position = hit.point;
                // Faces the topping along the surface normal so it sits flat on the dough.
                topping.transform.forward = hit.normal;
                // Gives the container the dough's layer, so toppings use the same layer as the
                // dough that modelCamera renders.
                gameData.foodAddDecoreate.SetLayer(pizza_Pasta.layer);

                TallenorAudio.PlaySound("sound_effect/button_click_02", false);
                // The first placed topping enables the next-step button.
                nextStepSignal.Dispatch(true);
                addDecorateNum++;
                // From the tenth topping on, the guide is shown; the counter is never reset.
                if (addDecorateNum >= 10)
                {
                    ShowGuideClikSignal.Dispatch(true);
                }
            }
        }
    }
    /// <summary>
    /// Indexes CutAniNames; swipes move it from 0 up to 3.
    /// </summary>
    int cutIndex = 0;
    [SerializeField]
    GameObject finalPizzaModel;
    [SerializeField]
    GameObject pizzaCutter;
    [SerializeField]
    ParticleSystem pizza;
    bool canControl = false;
    string[] CutAniNames = new string[] { "enter", "first", "second", "third" };
    /// <summary>
    /// Blocks swipes while a cut clip is playing.
    /// </summary>
    bool isPlayAni = false;

    IEnumerator ShowBake()
    {
        //play baked ani
        Transform recordParent = pizza_Root.transform.parent;
        // Oven node the pizza rides on; if it is not found, the pizza stays hidden during baking.
        Transform target = TabTale.TransformExtensions.FindNode(bakeOject.transform, "Dummy004", true);
        Material glassMat = TabTale.TransformExtensions.FindNode(bakeOject.transform, "oven_glass", true).GetComponent<Renderer>().material;
        Color glasscolor = glassMat.color;
        // The oven glass starts fully transparent.
        glasscolor.a = 0f;
        glassMat.color = glasscolor;
        Animation anim = bakeOject.GetComponentInChildren<Animation>();
        anim.Play("bake");
        // After 0.86 s of the bake clip, the raw pizza is attached to the oven node and slid in
        // over 0.1 s.
        yield return new WaitForSeconds(0.86f);
        if (target != null)
        {
            pizza_Root.transform.parent = target;
            pizza_Root.transform.localPosition = Vector3.forward * 0.43f;
            pizza_Root.transform.localEulerAngles = Vector3.right * 90f;

            pizza_Root.SetActive(true);
            LeanTween.moveLocalZ(pizza_Root, 0.01f, 0.1f);
        }
        yield return new WaitForSeconds(1.8f);
        // Time left after the two waits plus 3 s; for example a 5 s clip gives 5.34, and each
        // glass phase then lasts 1.78 s.
        float leftTime = anim.GetClip("bake").length - (0.86f + 1.8f) + 3;
        // Fades the glass to opaque over the first third; while it is opaque, the raw pizza is
        // swapped for the cut panel on the same node, and recordParent is reused to hold the cut
        // panel's old parent.
        LeanTween.value(bakeOject, (float value) => { glasscolor.a = value; glassMat.color = glasscolor; }, 0f, 1f, leftTime / 3f).setOnComplete(() => 
        {
            pizza_Root.SetActive(false);
            pizza_Root.transform.parent = recordParent;
            if (target != null)
            {
                recordParent = cutPanel.transform.parent;
                cutPanel.transform.parent = target;
                cutPanel.transform.localPosition = Vector3.forward * 0.023f;
                cutPanel.transform.localEulerAngles = Vector3.right * 90f;

                cutPanel.SetActive(true);
                pizzaCutter.SetActive(false);
            }
        });
        // Waits through the fade-in and a hold of equal length before the fade-out.
        yield return new WaitForSeconds((leftTime) * 2 / 3f);
        LeanTween.value(bakeOject, (float value) => { glasscolor.a = value; glassMat.color = glasscolor; }, 1, 0, leftTime / 3f);
        yield return new WaitForSeconds(leftTime / 3f);

        anim.Play("bake_over");
        yield return new WaitForSeconds(0.67f);
        // Returns the cut panel to the parent saved in the fade-in callback when the oven node was
        // found.
        cutPanel.transform.parent = recordParent;

        yield return new WaitForSeconds(anim.GetClip("bake_over").length - 0.67f);
        // Switching to Cut moves the cut panel back to its rest pose.
        SwitchToStep(CookPizzaStep.Cut);
    }

    void ProcessSwipeGesture(SwipeGesture pGesture)
    {
        // Allows at most three swipes, advancing the clips from "enter" to "third" one at a time
        // and never while one is playing.
        if (curStep == CookPizzaStep.Cut && canControl && !isPlayAni && cutIndex < CutAniNames.Length-1)
        {
            HideTip();
            // Incremented before StartCut so it plays the next clip name.
            cutIndex++;
            StartCoroutine(StartCut());
        }
    }
    IEnumerator StartCut()
    {
        isPlayAni = true;
        string aniName = CutAniNames[cutIndex];
        // The cutter and the final pizza play the same clip name, so their motions stay in step.
        GameObject[] cuts = new GameObject[] { pizzaCutter, finalPizzaModel };
        Animation ani;
        foreach (GameObject go in cuts)
        {
            ani = go.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Play(aniName);
            }
        }
        ani = cuts[1].GetComponent<Animation>();
        // The wait length comes from the final pizza's clip.
        yield return new WaitForSeconds(ani[aniName].clip.length);
        // Shows the tip for the next swipe after each clip; index 3 has no tip because the game
        // closes.
        if (cutIndex == 0)
        {
            TipsControl.Dispatch(RestaurantTipType.Pizza_Cut1, true);
        }
        else if (cutIndex == 1)
        {
            TipsControl.Dispatch(RestaurantTipType.Pizza_Cut2, true);
        }
        else if (cutIndex == 2)
        {
            TipsControl.Dispatch(RestaurantTipType.Pizza_Cut3, true);
        }
        isPlayAni = false;
        // After the last clip, "third", the game closes with the pizza result.
        if (cutIndex >= CutAniNames.Length - 1)
        {
            closeGameSignal.Dispatch(true, FoodType.Pizza, 0);
        }
    }
}
