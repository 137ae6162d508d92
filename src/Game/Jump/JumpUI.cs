using System;
using UnityEngine;
using ZenmeNia;

namespace Game.Jump
{
    /// <summary>
    /// An interaction UI of the jump (a hint for the current status, the replay banner). It shows
    /// and hides through a tweened body; the tutorial step it belongs to is IntroId.
    /// </summary>
    public class JumpUI : MonoBehaviour
    {
        [SerializeField]
        private TallenorTweenShowOrHide _body;

        [SerializeField]
        private IntroId _introId;

        [SerializeField]
        private bool _showOnStart = true;

        [SerializeField]
        private bool _destroyOnHided;

        /// <summary>
        /// The asset path it was made from.
        /// </summary>
        public string Id { get; set; }

        public IntroId IntroId
        {
            get { return _introId; }
            set { _introId = value; }
        }

        public bool ShowOnStart
        {
            get { return _showOnStart; }
            set { _showOnStart = value; }
        }

        public bool DestroyOnHided { get { return _destroyOnHided; } }

        private void Start()
        {
            if (_showOnStart)
            {
                Show();
            }
        }

        public void Show(Action endAction = null)
        {
            _body.Show(endAction);
        }

        /// <summary>
        /// A UI that destroys itself on hide does so after the end action.
        /// </summary>
        public void Hide(Action endAction = null)
        {
            _body.Hide(delegate
            {
                if (endAction != null)
                {
                    endAction();
                }
                if (_destroyOnHided)
                {
                    Destroy(gameObject);
                }
            });
        }
    }
}
