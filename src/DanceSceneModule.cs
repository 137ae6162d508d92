/*
 * Binds DanceData and the shaping-click and contact signals when scene data is set up, and unbinds
 * the same three on cleanup.
 */
using ZenmeNia;
public class DanceSceneModule : TallenorSceneModuleBase{

	protected override void InitDatas ()
	{
		Bind<ShapingItemClickSignal>();
		Bind<DanceData> ();
		Bind<ContactHeartSingal>();
		base.InitDatas ();
	}

	protected override void CleanDatas ()
	{
		Unbind<ShapingItemClickSignal>();
		Unbind<DanceData> ();
		Unbind<ContactHeartSingal>();
		base.CleanDatas ();
	}

}
