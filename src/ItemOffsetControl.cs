/*
 * Declares the strange signal types of the restaurant scene; each type argument is the payload
 * that Dispatch hands to listeners. RestaurantSceneModule binds every one of them so views can
 * inject them.
 */
using UnityEngine;
using strange.extensions.signal.impl;

    public class ShowDragTipsSignal : Signal<GameObject> { }

    public class FoodTrigerSignal:Signal<FoodType>{}

    public class ControlFoodPanelSignal:Signal<bool>{}

    /// <summary>
    /// Payload: whether the mini-game was finished, which food, and a food state that EatFood uses
    /// to choose the banana variant.
    /// </summary>
    public class CloseGameSignal : Signal<bool,FoodType,int>{}

    public class ShowOKButtonSignal:Signal{}

    public class ControlUISignal:Signal<bool>{}

	public class MinigameItemPanelControlSignal:Signal<bool,int>{}

	public class NextStepButtonControlSignal:Signal<bool>{}

	public class NextStepClickSignal:Signal{}

	public class FrontStepShowSignal:Signal<bool>{}

	public class FrontStepClickSignal:Signal{}

	public class ShowGuideClikSignal:Signal<bool>{}

	public class ControlTipsControl:Signal<RestaurantTipType,bool>{}
