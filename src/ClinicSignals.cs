using strange.extensions.signal.impl;

/// <summary>A tool is pressed or released: its id and whether it is held (the tool's tip animation).</summary>
public class ClinicTipsSignal : Signal<GameClinicItemId, bool> { }

/// <summary>The hint hand shows while a tool is held and not yet moved.</summary>
public class ClinicHandSignal : Signal<bool> { }

/// <summary>A tool is picked up (true) or put back (false): the patient's idles change.</summary>
public class ClinicResetAnim : Signal<bool> { }

/// <summary>A tool reached its wound: the patient plays the tool's treatment.</summary>
public class ClinicPlayAnim : Signal<GameClinicItemId> { }

/// <summary>The tools may be dragged (false while a treatment plays).</summary>
public class ClinicItemDragSingal : Signal<bool> { }

/// <summary>Every tool is done: the patient plays the win.</summary>
public class ClinicPlayWinAnim : Signal { }

/// <summary>A tool is done (its tick shows).</summary>
public class ClinicItemComplete : Signal { }
