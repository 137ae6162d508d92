/*
 * Base UI controller for a mini-game screen. It hides its optional panels and buttons at start,
 * then reacts to injected signals to show one item panel, the next-step, OK and guide buttons, and
 * an animated tip hand. Named button clicks either close the game as finished or cancelled, or
 * send the next-step signal. The back button closes the game as cancelled. Listeners and the
 * back-button subscription are added and removed together through the GameView overrides.
 */
using ZenmeNia;
using Game;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine;
using TabTale;
using System.Collections;
using System.Collections.Generic;

public class MiniGameUIControl : GameView, IBackButtonListener
{
    [Inject] public RestaurantGameData gameData { get; set; }

    [Inject] public TallenorUIButtonClickSignal uiButtonClickSignal { get; set; }

    [Inject] public CloseGameSignal closeGameSignal { get; set; }

    [Inject] public ShowOKButtonSignal showOkButtonSignal { get; set; }

    [Inject] public MinigameItemPanelControlSignal itemPanelControl { set; get; }

    [Inject] public NextStepButtonControlSignal nextStepSignal { set; get; }

    [Inject] public NextStepClickSignal nextStepClickSignal { get; set; }

    [Inject] public ControlTipsControl TipsControl { get; set; }

    [SerializeField] protected GameObject tipHand;

    [SerializeField] protected GameObject finishButton;

    [SerializeField] protected FoodType foodtype;

    [SerializeField] private GameObject[] itemPanels;

    [SerializeField] private GameObject nextStepButton;

    [SerializeField] private GameObject animButton;

    [Inject] public ShowGuideClikSignal ShowGuideClikSignal { get; set; }

    protected override void Start()
    {
        base.Start();
        if (itemPanels != null)
        {
            foreach (GameObject panel in itemPanels)
            {
                panel.SetActive(false);
            }
        }
        
        if (nextStepButton != null)
        {
            nextStepButton.SetActive(false);
        }

        if (finishButton != null)
        {
            finishButton.SetActive(false);
        }

        if (tipHand)
        {
            tipHand.SetActive(false);
        }

        if (animButton)
        {
            animButton.SetActive(false);
        }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        itemPanelControl.AddListener(ControlItemPanel);
        nextStepSignal.AddListener(ControlNextStepButton);
        uiButtonClickSignal.AddListener(OnUIButtonClick);
        showOkButtonSignal.AddListener(ShowOkButton);
        TipsControl.AddListener(CommonTipHandler);
        ShowGuideClikSignal.AddListener(ControlGuideClickButton);
        // The back-button subscription follows the listener lifecycle, so the screen handles Back
        // only while its listeners are attached.
        SubscribeToBackButtonEvent();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        itemPanelControl.RemoveListener(ControlItemPanel);
        nextStepSignal.RemoveListener(ControlNextStepButton);
        uiButtonClickSignal.RemoveListener(OnUIButtonClick);
        showOkButtonSignal.RemoveListener(ShowOkButton);
        TipsControl.RemoveListener(CommonTipHandler);
        ShowGuideClikSignal.RemoveListener(ControlGuideClickButton);
        UnSubscribeFromBackButtonEvent();
    }

    private void ControlItemPanel(bool show,int index)
    {
        if (itemPanels == null)
        {
            return;
        }
        // All panels close first, so at most one is shown. An index outside 0 to Length-1, such as
        // -1, leaves them all closed, and so does show false.
        foreach (GameObject panel in itemPanels)
        {
            panel.SetActive(false);
        }
        if (index >= 0 && index <= itemPanels.Length - 1)
        {
            itemPanels[index].SetActive(show);
        }
    }

    private void ControlNextStepButton(bool show)
    {
        if (nextStepButton == null)
        {
            return;
        }

        // The sound plays whenever the button is currently inactive and not named "Next", whether
        // it is being shown or hidden. For example, hiding an already hidden button still plays
        // it.
        if (nextStepButton.activeSelf == false && nextStepButton.name != "Next")
        {
            TallenorAudio.PlaySound("sound_effect/button_click_15",false);
        }
        nextStepButton.SetActive(show);
    }

    private void OnUIButtonClick(TallenorUINormalButton button)
    {
        // Clicks from buttons flagged to use an ID are ignored here; only key-named clicks reach
        // the switch.
        if (!button.UseButtonID)
            OnButtonClickWithButtonName(button, button.ButtonKey);
    }
    protected virtual void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        // Names not listed do nothing here. Subclasses override this method to add names and fall
        // back to this switch.
        switch (pButtonName)
        {
            case "FinishGame":
                // The boolean separates a finished game (true) from a closed one (false); both
                // cases pass this screen's food type and 0.
                closeGameSignal.Dispatch(true, foodtype, 0);
                break;
            case "GameClose":
                closeGameSignal.Dispatch(false, foodtype, 0);
                break;
            case "NextStep":
                nextStepClickSignal.Dispatch();
                break;
        }
    }

    private void ShowOkButton()
    {
        // finishButton must be assigned here, since it is used without a check. The guard plays
        // the sound once per showing, so repeated signals while the button is active change
        // nothing.
        if (!finishButton.activeSelf)
        {
            TallenorAudio.PlayOnTarget(this.gameObject,TallenorAudioID.Button_Click_15,false);
            finishButton.SetActive(true);
        }
    }

    private void ControlGuideClickButton(bool enable)
    {
        if (animButton)
        {
            animButton.SetActive(enable);
        }
    }

    private Coroutine guideCoroutine;

    private void CommonTipHandler(RestaurantTipType type, bool isShow)
    {
        // Both the tween and the coroutine stop here, on a hide and before a new show, otherwise
        // a looping hand would keep moving while hidden, or two loops would move it.
        LeanTween.cancel(tipHand);
        if (guideCoroutine != null)
        {
            StopCoroutine(guideCoroutine);
        }
        if (!isShow)
        {
            tipHand.SetActive(false);
            return;
        }

        // Defaults are a zero start and end, 0.8 s per move, and one-way movement. A tip type not
        // matched below keeps both points at zero, so the hand blinks in place at its origin.
        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        bool isPingPong = false;
        float time = 0.8f;
        tipHand.SetActive(true);
        // Points are local positions of tipHand in its parent's space. For example,
        // SaladCutHorizontal sweeps from x -120 to 120 at y 0.
        if (type == RestaurantTipType.SaladCutHorizontal ||
            type == RestaurantTipType.SaladCutVertical)
        {
            if (type == RestaurantTipType.SaladCutHorizontal)
            {
                start = new Vector3(-120, 0, 0);
                end = new Vector3(120, 0, 0);
            }
            else if (type == RestaurantTipType.SaladCutVertical)
            {
                start = new Vector3(0, 100, 0);
                end = new Vector3(0, -100, 0);
            }
        }
        else if (type == RestaurantTipType.SaladCheeseLeftRight)
        {
            start = new Vector3(-80, 30, 0);
            end = new Vector3(110, 30, 0);
            // Ping-pong types slide back and forth continuously; all other types repeat one-way
            // sweeps.
            isPingPong = true;
        }
        else if (type == RestaurantTipType.Oatemal_Decorate)
        {
            start = new Vector3(267, 152, 0);
            end = new Vector3(-5, -1, 0);
        }
        else if (type == RestaurantTipType.SaladSauceLeft)
        {
            start = new Vector3(188, 137, 0);
            end = new Vector3(-57, -33, 0);
        }
        else if (type == RestaurantTipType.SaladDecorateLeftDown)
        {
            start = new Vector3(250, 180, 0);
            end = new Vector3(-30, -50, 0);
        }
        else if (type == RestaurantTipType.SaladDragLeft)
        {
            start = new Vector3(320, 135, 0);
            end = new Vector3(76, 6, 0);
        }
        else if (type == RestaurantTipType.BananaPeelCutDown)
        {
            start = new Vector3(0, 150, 0);
            end = new Vector3(0, -150, 0);
        }
        else if (type == RestaurantTipType.Pizza_ketchup)
        {
            start = new Vector3(160, 0, 0);
            end = new Vector3(-180, 0, 0);
            isPingPong = true;
        }
        else if (type == RestaurantTipType.Pizza_Decorate)
        {
            start = new Vector3(265, 186, 0);
            end = new Vector3(-72, -5, 0);
        }
        else if (type == RestaurantTipType.Pizza_Cut1)
        {
            start = new Vector3(142, -80, 0);
            end = new Vector3(-191, 95, 0);
        }
        else if (type == RestaurantTipType.Pizza_Cut2)
        {
            start = new Vector3(142, 95, 0);
            end = new Vector3(-198, -95, 0);
        }
        else if (type == RestaurantTipType.Pizza_Cut3)
        {
            start = new Vector3(-42f, -154f, 0f);
            end = new Vector3(-42f, 175f, 0f);
        }
        else if (type == RestaurantTipType.Chocolate_pour)
        {
            start = new Vector3(161, -29, 0);
            end = new Vector3(-154, -29, 0);
        }
        else if (type == RestaurantTipType.Chocolate_Decorate)
        {
            start = new Vector3(265, 186, 0);
            end = new Vector3(-72, -5, 0);
        }
        // The coroutine handle is kept so the next call can stop this loop.
        guideCoroutine = StartCoroutine(GuideAnim(start, end, time, isPingPong));
    }

    IEnumerator GuideAnim(Vector3 start, Vector3 end, float time, bool isPingPong = false)
    {
        // Each run snaps to start first, so a previous tween's end position does not carry over.
        tipHand.transform.localPosition = start;
        
        if (isPingPong)
        {
            // The looping tween keeps running after the coroutine ends; it stops at
            // LeanTween.cancel in CommonTipHandler.
            LeanTween.moveLocal(tipHand, end, time).setLoopPingPong();
            yield break;
        }

        // One-way cycle: move for time seconds, hide for 0.5 s, jump back to start, then repeat
        // until StopCoroutine. With the default 0.8 s, one cycle takes 1.3 s.
        while (true)
        {
            tipHand.SetActive(true);
            LeanTween.moveLocal(tipHand, end, time);
            yield return new WaitForSeconds(time);
            tipHand.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            tipHand.transform.localPosition = start;
        }
    }

    [Inject]
    public BackButtonService backButtonService { get; set; }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    /// <summary>
    /// Returning true reports the press as handled. By default the game closes as not finished;
    /// subclasses may override OnBackButtonPress.
    /// </summary>
    public bool HandleBackButtonPress()
    {
        return OnBackButtonPress();
    }

    protected  virtual bool OnBackButtonPress()
    {
        closeGameSignal.Dispatch(false, foodtype, 0);
        return true;
    }
}
