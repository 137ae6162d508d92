using ZenmeNia;

namespace Game.Jump
{
    /// <summary>
    /// The jump scene's module as the hill parts see it: it hands on the scene's control, which
    /// registers itself here when it wakes.
    /// </summary>
    public abstract class JumpSceneModuleBase : TallenorSceneModuleBase
    {
        public JumpControlBase BaseControl { get; set; }
    }
}
