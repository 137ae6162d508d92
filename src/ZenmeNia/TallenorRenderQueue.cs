/*
 * Holds a Unity render queue plus an integer offset as serialized fields and combines them into
 * one numeric queue value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace ZenmeNia
{
    [Serializable]
    public class TallenorRenderQueue
    {
        [SerializeField]
        private RenderQueue m_Queue;

        [SerializeField]
        private int m_Offset;

        /// <summary>
        /// Delegates to Set so construction and later reassignment store the fields the same way.
        /// </summary>
        public TallenorRenderQueue(RenderQueue queue, int offset = 0)
        {
            Set(queue, offset);
        }

        public void Set(RenderQueue queue, int offset = 0)
        {
            m_Queue = queue;
            m_Offset = offset;
        }

        public RenderQueue Queue
        {
            get { return m_Queue; }
        }

        public int Offset
        {
            get { return m_Offset; }
        }

        /// <summary>
        /// Adds the offset to the queue's base number; for example, Transparent (3000) with offset
        /// 2 yields 3002.
        /// </summary>
        public int Value
        {
            get { return (GetQueueValue(m_Queue) + m_Offset); }
        }

        public static int GetQueueValue(RenderQueue queue)
        {
            switch(queue)
            {
                case RenderQueue.Background: return (int)RenderQueue.Background;
                case RenderQueue.Geometry: return (int)RenderQueue.Geometry;
                case RenderQueue.AlphaTest: return (int)RenderQueue.AlphaTest;
                case RenderQueue.Transparent: return (int)RenderQueue.Transparent;
                case RenderQueue.Overlay: return (int)RenderQueue.Overlay;
                // Any other enum value, including an integer cast to RenderQueue, falls back to
                // Geometry's number.
                default: return (int)RenderQueue.Geometry;
            }
        }
    }
}
