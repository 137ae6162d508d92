/*
 * Selects whether an editor tween runs from-to or only toward a target.
 */
namespace DentedPixel.LTEditor
{
	public enum LeanTweenBetween
	{
		FromTo,
		To,
	}
}
