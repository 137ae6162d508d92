/*
 * Base for hill trigger zones: it marks its main collider as a trigger on Start and answers
 * whether a given collider is that zone, with subclass hooks for setup, teardown and the hit test.
 */
using TabTale;
using UnityEngine;

namespace Game.Jump
{
    public class JumpHillArea : GameView
    {
        [SerializeField]
        private HillTriggerAreaType _areaType;
        public HillTriggerAreaType AreaType
        {
            get
            {
                return _areaType;
            }
            protected set
            {
                _areaType = value;
            }
        }

        [SerializeField]
        private Collider _mainArea;
        protected Collider MainArea { get { return _mainArea; } }

        protected override void Start()
        {
            base.Start();

            Init();
            _inited = true;
        }
        protected override void OnDestroy()
        {
            // Clean runs only if Start reached Init, so an object destroyed before Start never
            // cleans up.
            if (_inited)
            {
                Clean();
            }
            base.OnDestroy();
        }
        protected virtual void Init()
        {
            _mainArea.isTrigger = true;
        }
        protected virtual void Clean()
        {
        }
        private bool _inited;

        public bool IsHit(Collider other)
        {
            // A null collider is rejected here, so overrides of IsHitArea never see null.
            return other != null && IsHitArea(other);
        }
        protected virtual bool IsHitArea(Collider other)
        {
            return other == _mainArea;
        }
    }
}
