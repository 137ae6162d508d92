/*
 * Wraps LeanTween's local move and rotate tweens, setting an easing (linear unless given) and
 * returning the LTDescr so callers can chain more settings such as a completion callback.
 */
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Short tweens of an object's local position and rotation.
    /// </summary>
    public static class CCAction
    {
        public static LTDescr MoveLocalX(GameObject obj, float x, float time, LeanTweenType ease = LeanTweenType.linear)
        {
            return LeanTween.moveLocalX(obj, x, time).setEase(ease);
        }

        public static LTDescr MoveLocalY(GameObject obj, float y, float time, LeanTweenType ease = LeanTweenType.linear)
        {
            return LeanTween.moveLocalY(obj, y, time).setEase(ease);
        }

        /// <summary>
        /// Tweens the local rotation toward the given Euler angles, not the world rotation.
        /// </summary>
        public static LTDescr RotateTo(GameObject obj, Vector3 eulerAngles, float time, LeanTweenType ease = LeanTweenType.linear)
        {
            return LeanTween.rotateLocal(obj, eulerAngles, time).setEase(ease);
        }
    }
}
