using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A role's blob shadow. With follow on it stays under the role's skeleton root, its local
    /// height frozen at the given y.
    /// </summary>
    public class TallenorRoleShadow : MonoBehaviour
    {
        public Transform target;
        private bool m_Follow;
        private float m_FreezeY;

        public void EnableFollowFreezeY(float y)
        {
            m_Follow = true;
            m_FreezeY = y;
            LateUpdate();
        }

        private void LateUpdate()
        {
            if (m_Follow && target != null && transform.parent != null)
            {
                Vector3 local = transform.parent.InverseTransformPoint(target.position);
                transform.localPosition = new Vector3(local.x, m_FreezeY, local.z);
            }
        }
    }
}
