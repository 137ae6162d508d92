using strange.extensions.signal.impl;

/// <summary>The spa's step changed; heard after the character's paint kit is set up for it.</summary>
public class SpaCategorySignal : Signal<SpaCategory> { }

/// <summary>A spa step is done; the step control moves on to the next one.</summary>
public class SpaNextSignal : Signal<SpaCategory> { }
