using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Hit tests of colliders under a screen point, seen through a camera.
    /// </summary>
    public static class CCCollider
    {
        /// <summary>
        /// Where the ray through the screen point meets the collider; an empty hit (no collider) if it misses.
        /// </summary>
        public static RaycastHit GetColliderHit(Camera camera, Collider collider, Vector3 screenPos)
        {
            RaycastHit hit;
            collider.Raycast(camera.ScreenPointToRay(screenPos), out hit, float.PositiveInfinity);
            return hit;
        }

        /// <summary>
        /// GetColliderHit through the main camera.
        /// </summary>
        public static RaycastHit GetColliderHit(this Collider collider, Vector3 screenPos)
        {
            return GetColliderHit(Camera.main, collider, screenPos);
        }

        public static bool IsTouchCollider(Camera camera, Collider collider, Vector3 screenPos)
        {
            return GetColliderHit(camera, collider, screenPos).collider != null;
        }

        /// <summary>
        /// IsTouchCollider with the collider first (the salon's curler asks so).
        /// </summary>
        public static bool GetHitEnable(Collider collider, Vector3 screenPos, Camera camera)
        {
            return IsTouchCollider(camera, collider, screenPos);
        }

        /// <summary>
        /// Whether the pointer is on the collider.
        /// </summary>
        public static bool IsTouchCollider(Camera camera, Collider collider)
        {
            return IsTouchCollider(camera, collider, Input.mousePosition);
        }

        /// <summary>
        /// The T of each collider under the screen point.
        /// </summary>
        public static List<T> GetComponents<T>(Camera camera, Vector3 screenPos) where T : Component
        {
            List<T> list = new List<T>();
            foreach (RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(screenPos)))
            {
                T component = hit.collider.GetComponent<T>();
                if (component != null)
                {
                    list.Add(component);
                }
            }
            return list;
        }
    }
}
