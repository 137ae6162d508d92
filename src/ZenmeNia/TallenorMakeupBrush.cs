using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// The stamp of a paint kit: its shape (the alpha of Texture), its size in canvas pixels, its
    /// tint, and the largest gap between two stamps of one stroke (zero: one stamp a point).
    /// </summary>
    public class TallenorMakeupBrush
    {
        public Texture2D Texture;
        public Vector2 Size;
        public Vector2 PointMaxSpacing;
        public Color Color = Color.white;

        public TallenorMakeupBrush(Texture2D texture)
        {
            Texture = texture;
            Size = new Vector2(texture.width, texture.height);
        }

        public TallenorMakeupBrush(Texture2D texture, Vector2 size, Color color)
        {
            Texture = texture;
            Size = size;
            Color = color;
        }

        public void SetSize(float size)
        {
            Size = new Vector2(size, size);
        }
    }

    /// <summary>
    /// Where a paint kit may paint: the alpha of Texture over the whole canvas.
    /// </summary>
    public class TallenorMakeupMask
    {
        public Texture2D Texture;

        public TallenorMakeupMask(Texture2D texture)
        {
            Texture = texture;
        }
    }

    /// <summary>
    /// What a paint kit paints: Texture laid over the brush's stamp (BrushArea) or over the whole
    /// canvas (CanvasArea).
    /// </summary>
    public class TallenorMakeupPattern
    {
        public enum FillMode
        {
            BrushArea,
            CanvasArea,
        }

        public Texture2D Texture;
        public FillMode Mode;

        public TallenorMakeupPattern(Texture2D texture, FillMode mode)
        {
            Texture = texture;
            Mode = mode;
        }
    }
}
