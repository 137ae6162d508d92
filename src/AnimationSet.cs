/*
 * Holds one pair of animation data items: one for the start and one for the end.
 */
using UnityEngine;


public class AnimationSet 
{   
    public CCAnimationData startAnimtion;
    public CCAnimationData endAnimtion;

    public AnimationSet(CCAnimationData start,CCAnimationData end)
    {
        startAnimtion = start;
        endAnimtion = end;
    }
}
