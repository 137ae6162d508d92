/*
 * Carries an integer percent that ProgressBarControl dispatches after each fill animation.
 */
using strange.extensions.signal.impl;

public class ProgressBarSignal :Signal<int>
{
}
