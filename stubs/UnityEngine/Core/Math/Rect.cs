// Stand-in for the Unity engine (not rebuilt): Rect and RectOffset values.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        float m_X, m_Y, m_W, m_H;
        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_W = width; m_H = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }


        public float x { get => m_X; set => m_X = value; }
        public float y { get => m_Y; set => m_Y = value; }
        public float width { get => m_W; set => m_W = value; }
        public float height { get => m_H; set => m_H = value; }
        public Vector2 size { get => new Vector2(m_W, m_H); set { m_W = value.x; m_H = value.y; } }
        public Vector2 min => new Vector2(xMin, yMin);
        /// <summary>
        /// With a negative width, xMin and xMax here give the smaller and larger edge, and the xMin
        /// setter keeps that larger edge. Unity returns x and x + width as stored.
        /// </summary>
        public float xMin { get => Mathf.Min(m_X, m_X + m_W); set { float xm = xMax; m_X = value; m_W = xm - m_X; } }
        public float yMin { get => Mathf.Min(m_Y, m_Y + m_H); set { float ym = yMax; m_Y = value; m_H = ym - m_Y; } }
        public float xMax { get => Mathf.Max(m_X, m_X + m_W); set => m_W = value - m_X; }
        public float yMax { get => Mathf.Max(m_Y, m_Y + m_H); set => m_H = value - m_Y; }


        public static bool operator ==(Rect a, Rect b) => a.Equals(b);
        public static bool operator !=(Rect a, Rect b) => !a.Equals(b);
        public bool Equals(Rect o) => m_X == o.m_X && m_Y == o.m_Y && m_W == o.m_W && m_H == o.m_H;
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(m_X, m_Y, m_W, m_H);
        public override string ToString() => $"(x:{m_X:F2}, y:{m_Y:F2}, width:{m_W:F2}, height:{m_H:F2})";
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
    }
}
