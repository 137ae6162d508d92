/*
 * One section of a hill: it holds its part type, gravity and friction acceleration, which config
 * may overwrite, and identifies itself by its collider.
 */
using Game.GLD;
using UnityEngine;

namespace Game.Jump
{
    public class JumpHillPart : MonoBehaviour
    {
        [SerializeField]
        private HillPartType _partType;
        public HillPartType PartType
        {
            get { return _partType; }
        }

        public void Init(GLDJumpHillPartConfigData configData)
        {
            // Overwrites the serialized values; the close-surface flag is left as set.
            _gravity = configData.Gravity;
            _frictionAcceleration = configData.Friction;
        }
        [SerializeField]
        private bool _shouldCloseSurface;
        public bool ShouldCloseSurface
        {
            get { return _shouldCloseSurface; }
            set { _shouldCloseSurface = value; }
        }
        [SerializeField]
        private float _gravity = -9.81f;
        public float Gravity
        {
            get { return _gravity; }
            set { _gravity = value; }
        }
        [SerializeField]
        private float _frictionAcceleration = 0f;
        public float FrictionAcceleration { get { return _frictionAcceleration; } }

        [SerializeField]
        private Collider _partCollider;
        public Collider PartCollider
        {
            get
            {
                // Falls back to a Collider on the same GameObject when none is assigned, and
                // caches it. Unity's null check also treats a destroyed collider as missing.
                if (_partCollider == null)
                {
                    _partCollider = GetComponent<Collider>();
                }
                return _partCollider;
            }
        }
        public bool ContainCollider(Collider areaCollider)
        {
            // Without a collider nothing matches, so a null argument never counts as a hit.
            if (PartCollider == null) return false;
            return areaCollider == PartCollider;
        }

        public Bounds Bounds
        {
            get
            {
                // A part with no collider reports an empty Bounds at the origin.
                return PartCollider == null ? new Bounds() : PartCollider.bounds;
            }
        }
    }
}
