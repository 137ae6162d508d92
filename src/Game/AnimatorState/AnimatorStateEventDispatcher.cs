using System;
using UnityEngine;

namespace Game.AnimatorState
{
    /// <summary>
    /// Put on animator states: tells its listeners when a state is left, with the state's full
    /// path hash.
    /// </summary>
    public class AnimatorStateEventDispatcher : StateMachineBehaviour
    {
        public event Action<Animator, int> OnAnimatorStateExit;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (OnAnimatorStateExit != null)
            {
                OnAnimatorStateExit(animator, stateInfo.fullPathHash);
            }
        }
    }
}
