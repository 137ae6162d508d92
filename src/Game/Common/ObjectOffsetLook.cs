using UnityEngine;

namespace Game.Common
{
    /// <summary>
    /// Keeps this object at Offset from its target, in world axes, looking at the target. It
    /// follows only while enabled.
    /// </summary>
    public class ObjectOffsetLook : MonoBehaviour
    {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Vector3 _offset = new Vector3(0f, 2f, -6f);

        public Transform Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public Vector3 Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        private void LateUpdate()
        {
            if (_target == null)
            {
                return;
            }

            transform.position = _target.position + _offset;
            transform.LookAt(_target);
        }
    }
}
