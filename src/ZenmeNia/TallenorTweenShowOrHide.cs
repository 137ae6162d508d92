using System;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A panel that shows by growing from nothing to its full size and hides by shrinking back,
    /// then runs the caller's end action. It runs on real time, so it works while the game is
    /// paused.
    /// </summary>
    public class TallenorTweenShowOrHide : MonoBehaviour
    {
        [SerializeField]
        private float _duration = 0.2f;

        public bool IsShown { get; private set; }

        public void Show(Action endAction = null)
        {
            IsShown = true;
            gameObject.SetActive(true);
            Tween(Vector3.zero, Vector3.one, LeanTweenType.easeOutBack, endAction);
        }

        public void Hide(Action endAction = null)
        {
            IsShown = false;
            Tween(transform.localScale, Vector3.zero, LeanTweenType.easeInBack, delegate
            {
                gameObject.SetActive(false);
                if (endAction != null)
                {
                    endAction();
                }
            });
        }

        private void Tween(Vector3 from, Vector3 to, LeanTweenType ease, Action endAction)
        {
            LeanTween.cancel(gameObject);
            transform.localScale = from;
            LeanTween.scale(gameObject, to, _duration).setEase(ease).setIgnoreTimeScale(true).setOnComplete(endAction);
        }
    }
}
