using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>
    /// A shaping tab was chosen; every tab hears it and shows whether it is the chosen one.
    /// </summary>
    public class ShapingCategoryClickSignal : Signal<ShapingCategoryButton>
    {
    }
}
