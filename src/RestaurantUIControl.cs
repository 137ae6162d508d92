/*
 * Drives the restaurant's food UI. InitUI builds a button per food, records the oatmeal button as
 * the guide target, and hides the guide hand and circle. ShowGuide starts a looping animation of a
 * hand moving from that button to a circle, which stops as soon as any food button is pressed.
 * ControlUISignal slides the main panel in or out. InitUI must run before ShowGuide, since the
 * guide needs its target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RestaurantUIControl : TabTale.GameView
{
	#region initial data
	[SerializeField]
	private GameObject m_foodGrid;

    [SerializeField]
    private GameObject trigerTarget;


	[Inject]
	public RestaurantGameData gamedata { get; set; }

    [Inject]
    public ControlUISignal controlUISignal { get; set; }

    [SerializeField]
    private GameObject   mainUI;
	#endregion

	protected override void AddListeners()
	{
        base.AddListeners();
        controlUISignal.AddListener(ControlUI);
	}

	protected override void RemoveListeners()
	{
        base.RemoveListeners();
        controlUISignal.RemoveListener(ControlUI);
	}

	public void InitUI()
	{
        // trigerTarget is stored in the shared game data for other code to read.
        gamedata.trigerTarget = trigerTarget;
        List<FoodData> datas = gamedata.GetFoodDatas();
        foreach (FoodData each in datas)
        {
            FoodItemButton button =   FoodItemButton.CreateFoodButton(each, m_foodGrid.transform);
            button.onPress = OnFoodItemPress;
            // The oatmeal button becomes the position the guide hand starts from.
            if (each.foodType == FoodType.Oatmeal) {
				guideTarget = button.transform;
			}
        }
		// The hand and circle stay hidden until the guide starts.
		handTrans.gameObject.SetActive(false);
		circleTrans.gameObject.SetActive(false);
	}

    public void ShowGuide(){
		StartCoroutine (ShowFoodGuide(guideTarget));
    }

	private IEnumerator ShowFoodGuide(Transform target){
		yield return new WaitForEndOfFrame();
		SetTipState (true, target);
	}


    [SerializeField]
    private Transform handTrans;
    [SerializeField]
    private Transform circleTrans;

    private Vector3 handInitPos;

    private Transform guideTarget;

    private Coroutine guideCoroutine;

    private float time = 1.5f;

    /// <summary>
    /// true slides the main panel to local X 0, false slides it to 185. Both take 0.2 s.
    /// </summary>
    private void ControlUI(bool show){
        if (show) {
            LeanTween.moveLocalX(mainUI,0,0.2f);
        }
        else {
            LeanTween.moveLocalX(mainUI,185,0.2f);
        }
    }

	/// <summary>
	/// Any press hides the guide, whatever the flag says.
	/// </summary>
	private void OnFoodItemPress(bool enable){
		SetTipState (false, null);
	}

	private void SetTipState(bool state, Transform targetPos){
		if (state) {
			if (handTrans != null) {
				// The previous loop and its tween are stopped so that a restart never runs two hand loops.
				if (guideCoroutine != null) {
					StopCoroutine (guideCoroutine);
				}
				LeanTween.cancel (handTrans.gameObject);
				// StartArrow runs only up to its first end-of-frame wait before StartCoroutine
				// returns. That means handInitPos is set below before the loop first reads it.
				guideCoroutine = StartCoroutine (StartArrow ());
				handTrans.position = targetPos.position;
				handTrans.localPosition -= new Vector3 (0, 0, 0);
				handInitPos = handTrans.localPosition;
			}
		} else {
			if (circleTrans != null) {
				circleTrans.gameObject.SetActive (false);
			}
			// Stops and forgets the loop, cancels its tween and hides the hand. ShowGuide can then
			// restart it cleanly.
			if (handTrans != null) {
				if (guideCoroutine != null) {
					StopCoroutine (guideCoroutine);
					guideCoroutine = null;
				}
				LeanTween.cancel (handTrans.gameObject);
				handTrans.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// After one frame the circle is shown. Each cycle resets the hand, moves it linearly to the
	/// circle over 1.5 s, hides it for 0.3 s, and repeats every 1.8 s until SetTipState stops it.
	/// </summary>
	private IEnumerator StartArrow(){
		yield return new WaitForEndOfFrame();
		circleTrans.gameObject.SetActive (true);
		int i = 0;
		while (true) {
			if (handTrans != null) {
				handTrans.localPosition = handInitPos;
				handTrans.gameObject.SetActive (true);
				LeanTween.moveLocal (handTrans.gameObject, circleTrans.localPosition - new Vector3 (0, 0, 0), time).setEase (LeanTweenType.linear);
				yield return new WaitForSeconds (time);
				handTrans.gameObject.SetActive (false);

				yield return new WaitForSeconds (0.3f);
				handTrans.gameObject.SetActive (true);
			}
			i++;
		}
	}
}
