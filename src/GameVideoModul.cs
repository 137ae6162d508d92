/*
 * A module whose object setup and cleanup only defer to the base class.
 */
using ZenmeNia;
using Game;
using TabTale;

public class GameVideoModul : TallenorModuleBase
{	
	protected override void InitObjects ()
	{
		base.InitObjects ();	
	}
	
	protected override void CleanObjects ()
	{
		base.CleanObjects ();
	}
}
