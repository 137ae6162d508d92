using strange.extensions.signal.impl;
using ZenmeNia;

/// <summary>
/// A make-up item is pressed: put it on.
/// </summary>
public class MakeupItemClickSignal : Signal<MakeupItemButton>
{
}

/// <summary>
/// A make-up item is lifted out of the list to be dragged onto the face.
/// </summary>
public class MakeupItemDragStartSignal : Signal<MakeupItemButton>
{
}

/// <summary>
/// A make-up tab is pressed.
/// </summary>
public class MakeupCategoryClickSignal : Signal<MakeupCategoryButton>
{
}

/// <summary>
/// The clear button of a category's list is pressed: take that make-up off.
/// </summary>
public class MakeupClearSignal : Signal<TallenorMakeupCategory>
{
}
