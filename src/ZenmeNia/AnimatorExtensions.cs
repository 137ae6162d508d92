using UnityEngine;

namespace ZenmeNia
{
    public static class AnimatorExtensions
    {
        /// <summary>
        /// Puts the animator in the pose of a state at a normalized time (a mesh baked then has
        /// that pose), at once, or blending into it over a short time with pCrossFade.
        /// </summary>
        public static void Sample(this Animator animator, float normalizedTime, string stateName, bool pCrossFade)
        {
            if (pCrossFade)
            {
                animator.CrossFade(stateName, 0.1f, 0, normalizedTime);
            }
            else
            {
                animator.Play(stateName, 0, normalizedTime);
            }
        }
    }
}
