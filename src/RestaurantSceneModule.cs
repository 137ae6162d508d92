/*
 * Binds the restaurant scene's signals and RestaurantGameData into the module's injection context.
 * RestaurantSceneManager and RestaurantUIControl can then receive them through [Inject].
 * CleanSignals and CleanDatas unbind exactly the same types as InitSignals and InitDatas.
 */
using UnityEngine;
using ZenmeNia;

public class RestaurantSceneModule : TallenorSceneModuleBase
{
    /// <summary>
    /// Every signal any restaurant view injects must be bound here, after the base bindings.
    /// </summary>
    protected override void InitSignals()
    {
        base.InitSignals();

        Bind<ShowDragTipsSignal>();

        Bind<FoodTrigerSignal>();

        Bind<ControlFoodPanelSignal>();

        Bind<DragUISignal>();
        Bind<PinchUISignal>();

        Bind<CloseGameSignal>();

        Bind<MiniGameDragSignal>();

        Bind<ShowOKButtonSignal>();

		Bind<ControlUISignal>();

		Bind<MinigameItemPanelControlSignal>();

		Bind<NextStepButtonControlSignal>();
		Bind<NextStepClickSignal>();

		Bind<FrontStepShowSignal>();
		Bind<FrontStepClickSignal>();

		Bind<ControlTipsControl>();
		Bind<MiniGameDragStartSignal>();
		Bind<ShowGuideClikSignal>();
			        
    }

    /// <summary>
    /// Mirrors InitSignals type for type. A signal added there needs a matching Unbind here.
    /// </summary>
    protected override void CleanSignals()
    {
        base.CleanSignals();

        Unbind<ShowDragTipsSignal>();

        Unbind<FoodTrigerSignal>();

        Unbind<ControlFoodPanelSignal>();

        Unbind<DragUISignal>();
        Unbind<PinchUISignal>();

        Unbind<CloseGameSignal>();

        Unbind<MiniGameDragSignal>();

        Unbind<ShowOKButtonSignal>();

		Unbind<ControlUISignal>();

		Unbind<MinigameItemPanelControlSignal>();

		Unbind<NextStepButtonControlSignal>();
		Unbind<NextStepClickSignal>();

		Unbind<FrontStepShowSignal>();
		Unbind<FrontStepClickSignal>();

		Unbind<ControlTipsControl>();
		Unbind<MiniGameDragStartSignal>();
		Unbind<ShowGuideClikSignal>();

    }

    /// <summary>
    /// RestaurantGameData is injected as gamedata into both the scene manager and the UI control.
    /// </summary>
    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<RestaurantGameData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<RestaurantGameData>();
    }
}
