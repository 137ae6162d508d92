// Stand-in for the TabTale framework (not rebuilt): FindNode, a search of a transform's descendants by name.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public static class TransformExtensions
    {
        // Breadth-first, the nearest match first; inactive objects are searched only when includeInactive is true.
        public static Transform FindNode(this Transform root, string name, bool includeInactive = false)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                for (int i = 0; i < t.childCount; i++)
                {
                    var c = t.GetChild(i);
                    if (!includeInactive && !c.gameObject.activeSelf) continue;
                    if (c.name == name) return c;
                    queue.Enqueue(c);
                }
            }
            return null;
        }
    }
}
