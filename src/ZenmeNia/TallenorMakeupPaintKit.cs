/*
 * Paints into CPU-side copies of a material's textures. Each canvas replaces one texture property
 * on the material and remembers the texture it replaced and its own starting pixels, so Reset and
 * ResetCurrentLayer can restore pixels and CleanTexture can restore the material. Paint turns a UV
 * into canvas pixels and fills the gap to the previous point of the stroke with evenly spaced
 * stamps. Stamp blends the brush, pattern, tint and mask into each pixel. PaintEnd or a layer
 * change starts a new stroke.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Paints into the pixels of a texture on a material (a canvas). A kit made on a material paints
    /// one texture property; a kit made on a renderer's object has a canvas for each paint layer,
    /// on the property that the make-up data names for it (else "_" + the layer), chosen with
    /// SetCurrentCanvasLayer. Paint stamps CurrentBrush at a UV; the stamps of one stroke (until
    /// PaintEnd) are no further apart than the brush's PointMaxSpacing. The colour comes from
    /// CurrentPattern (else the brush texture) tinted by the brush, kept to CurrentPaintMask; in
    /// erase mode the stamp takes paint away instead.
    /// </summary>
    public class TallenorMakeupPaintKit
    {
        /// <summary>
        /// Side of the white canvas made when the material has no Texture2D at the property, and of
        /// every layer canvas.
        /// </summary>
        private const int LayerSize = 512;

        private class PaintCanvas
        {
            public string Property;
            /// <summary>
            /// The material's texture before this canvas replaced it; CleanTexture puts it back.
            /// </summary>
            public Texture OriginTexture;
            public Texture2D Texture;
            /// <summary>
            /// Snapshot taken when the canvas is added; both reset methods copy it back.
            /// </summary>
            public Color[] StartPixels;
        }

        public TallenorMakeupBrush CurrentBrush;
        public TallenorMakeupMask CurrentPaintMask;
        public TallenorMakeupPattern CurrentPattern;
        public bool IsEraseMode;

        private readonly Material m_Material;
        private readonly ITallenorMakeupData m_MakeupData;
        private readonly Dictionary<string, PaintCanvas> m_Canvases = new Dictionary<string, PaintCanvas>();
        private PaintCanvas m_Current;
        /// <summary>
        /// Pixel position of the last point of the current stroke; null between strokes, so the
        /// next Paint stamps only once.
        /// </summary>
        private Vector2? m_LastPoint;

        public TallenorMakeupPaintKit()
        {
        }

        /// <summary>
        /// Paints on a copy of the texture that the material has at pProperty (white if it has none).
        /// </summary>
        public TallenorMakeupPaintKit(Material pMaterial, string pProperty)
        {
            m_Material = pMaterial;
            // The cast gives null for any texture that is not a Texture2D, which then gets the
            // white canvas; GetPixels needs the source texture to be readable.
            Texture2D origin = pMaterial.GetTexture(pProperty) as Texture2D;
            Texture2D texture = origin != null ? new Texture2D(origin.width, origin.height) : new Texture2D(LayerSize, LayerSize);
            if (origin != null)
            {
                texture.SetPixels(origin.GetPixels());
            }
            else
            {
                Fill(texture, Color.white);
            }
            m_Current = AddCanvas(pProperty, texture);
        }

        /// <summary>
        /// Paints on a new pWidth x pHeight texture at pProperty, filled with pColor.
        /// </summary>
        public TallenorMakeupPaintKit(Material pMaterial, string pProperty, int pWidth, int pHeight, Color pColor)
        {
            m_Material = pMaterial;
            Texture2D texture = new Texture2D(pWidth, pHeight);
            Fill(texture, pColor);
            m_Current = AddCanvas(pProperty, texture);
        }

        public TallenorMakeupPaintKit(GameObject pTarget, ITallenorMakeupData pMakeupData)
        {
            m_Material = pTarget.GetComponent<Renderer>().material;
            m_MakeupData = pMakeupData;
        }

        public void SetCurrentCanvasLayer(TallenorMakeupPaintLayer pLayer)
        {
            // Canvases are keyed by property, so layers that map to the same property share one
            // canvas.
            string property = m_MakeupData != null ? m_MakeupData.GetMaterialProperty(pLayer) : "_" + pLayer;
            if (!m_Canvases.TryGetValue(property, out m_Current))
            {
                Texture2D texture = new Texture2D(LayerSize, LayerSize);
                Fill(texture, Color.clear);
                m_Current = AddCanvas(property, texture);
            }
            // A stroke never continues from a point made on another layer.
            m_LastPoint = null;
        }

        private PaintCanvas AddCanvas(string pProperty, Texture2D pTexture)
        {
            pTexture.Apply();
            // OriginTexture is read before SetTexture below replaces it; StartPixels is read after
            // Apply, so it holds the filled or copied pixels.
            PaintCanvas canvas = new PaintCanvas { Property = pProperty, OriginTexture = m_Material.GetTexture(pProperty), Texture = pTexture, StartPixels = pTexture.GetPixels() };
            m_Material.SetTexture(pProperty, pTexture);
            m_Canvases[pProperty] = canvas;
            return canvas;
        }

        private static void Fill(Texture2D pTexture, Color pColor)
        {
            Color[] pixels = new Color[pTexture.width * pTexture.height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = pColor;
            }
            pTexture.SetPixels(pixels);
        }

        public void Paint(Vector2 pUV)
        {
            if (m_Current == null || CurrentBrush == null)
            {
                return;
            }
            Texture2D texture = m_Current.Texture;
            // UV to pixels: (0.5, 0.5) on a 512 canvas is (256, 256).
            Vector2 point = new Vector2(pUV.x * texture.width, pUV.y * texture.height);
            Vector2 spacing = CurrentBrush.PointMaxSpacing;
            int steps = 1;
            // Interpolation needs a previous point and both spacings positive; otherwise one stamp
            // lands at the point.
            if (m_LastPoint.HasValue && spacing.x > 0 && spacing.y > 0)
            {
                Vector2 gap = point - m_LastPoint.Value;
                // Example: last (100, 100), now (130, 110), spacing (10, 10) gives max(3, 1) = 3
                // steps, stamping at (110, 103.3), (120, 106.7) and (130, 110); the previous point
                // is not stamped again.
                steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(gap.x) / spacing.x, Mathf.Abs(gap.y) / spacing.y)));
            }
            for (int i = 1; i <= steps; i++)
            {
                Stamp(texture, m_LastPoint.HasValue && steps > 1 ? Vector2.Lerp(m_LastPoint.Value, point, (float)i / steps) : point);
            }
            m_LastPoint = point;
            // Uploaded once per call, after all stamps.
            texture.Apply();
        }

        public void PaintEnd()
        {
            m_LastPoint = null;
        }

        private void Stamp(Texture2D pCanvas, Vector2 pCenter)
        {
            Vector2 size = CurrentBrush.Size;
            float left = pCenter.x - size.x / 2, bottom = pCenter.y - size.y / 2;
            // The brush rectangle is centred on pCenter and clipped to the canvas; xMax and yMax
            // are exclusive.
            int xMin = Mathf.Max(0, Mathf.FloorToInt(left)), xMax = Mathf.Min(pCanvas.width, Mathf.CeilToInt(left + size.x));
            int yMin = Mathf.Max(0, Mathf.FloorToInt(bottom)), yMax = Mathf.Min(pCanvas.height, Mathf.CeilToInt(bottom + size.y));
            for (int y = yMin; y < yMax; y++)
            {
                for (int x = xMin; x < xMax; x++)
                {
                    // bu/bv place the pixel centre inside the brush (0 to 1 across it); cu/cv
                    // place it on the whole canvas, which CanvasArea patterns and the mask use.
                    float bu = (x + 0.5f - left) / size.x, bv = (y + 0.5f - bottom) / size.y;
                    float cu = (x + 0.5f) / pCanvas.width, cv = (y + 0.5f) / pCanvas.height;
                    Color brush = Sample(CurrentBrush.Texture, bu, bv);
                    Color color = CurrentPattern == null ? brush
                        : CurrentPattern.Mode == TallenorMakeupPattern.FillMode.CanvasArea ? Sample(CurrentPattern.Texture, cu, cv) : Sample(CurrentPattern.Texture, bu, bv);
                    // Alpha multiplies the brush, the colour source, the tint and the mask;
                    // without a pattern the colour source is the brush sample itself.
                    float alpha = brush.a * color.a * CurrentBrush.Color.a;
                    if (CurrentPaintMask != null)
                    {
                        alpha *= Sample(CurrentPaintMask.Texture, cu, cv).a;
                    }
                    if (alpha <= 0)
                    {
                        continue;
                    }
                    Color dst = pCanvas.GetPixel(x, y);
                    if (IsEraseMode)
                    {
                        // Erasing only lowers alpha and leaves the colour channels as they were.
                        dst.a *= 1 - alpha;
                    }
                    else
                    {
                        // Source-over blend with non-premultiplied output: alpha 0.5 of red over
                        // opaque black gives (0.5, 0, 0, 1), over a clear pixel (1, 0, 0, 0.5);
                        // outA is positive because alpha is.
                        float outA = alpha + dst.a * (1 - alpha);
                        Color tinted = color * CurrentBrush.Color;
                        dst = new Color((tinted.r * alpha + dst.r * dst.a * (1 - alpha)) / outA,
                            (tinted.g * alpha + dst.g * dst.a * (1 - alpha)) / outA,
                            (tinted.b * alpha + dst.b * dst.a * (1 - alpha)) / outA, outA);
                    }
                    pCanvas.SetPixel(x, y, dst);
                }
            }
        }

        private static Color Sample(Texture2D pTexture, float u, float v)
        {
            // A missing or empty texture reads as opaque white, so it neither limits alpha nor
            // tints.
            if (pTexture == null || pTexture.width == 0 || pTexture.height == 0)
            {
                return Color.white;
            }
            // Nearest pixel, with no filtering.
            return pTexture.GetPixel(Mathf.FloorToInt(u * pTexture.width), Mathf.FloorToInt(v * pTexture.height));
        }

        /// <summary>
        /// Every canvas back to how it started.
        /// </summary>
        public void Reset()
        {
            foreach (PaintCanvas canvas in m_Canvases.Values)
            {
                canvas.Texture.SetPixels(canvas.StartPixels);
                canvas.Texture.Apply();
            }
            m_LastPoint = null;
        }

        public void ResetCurrentLayer()
        {
            if (m_Current != null)
            {
                // Only the canvas chosen last; the other canvases keep their paint.
                m_Current.Texture.SetPixels(m_Current.StartPixels);
                m_Current.Texture.Apply();
            }
            m_LastPoint = null;
        }

        /// <summary>
        /// Gives the material back its own textures and drops the canvases.
        /// </summary>
        public void CleanTexture()
        {
            foreach (PaintCanvas canvas in m_Canvases.Values)
            {
                m_Material.SetTexture(canvas.Property, canvas.OriginTexture);
                // The canvas texture is destroyed and m_Current is cleared below, so Paint does
                // nothing until SetCurrentCanvasLayer makes a new canvas.
                Object.Destroy(canvas.Texture);
            }
            m_Canvases.Clear();
            m_Current = null;
            m_LastPoint = null;
        }
    }
}
