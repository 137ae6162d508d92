// Stand-in for the Unity engine (not rebuilt): UI Text holding its string, with a simple fixed-advance measure for preferred sizes.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }

        // Measure: half the font size for narrow characters, the full size for wide (CJK) ones; lines 1.15 x font size.
        float Advance(char c) => c >= '\u2E80' ? m_FontSize : m_FontSize * 0.5f;
        float LineHeight => m_FontSize * 1.15f;

        public float preferredWidth
        {
            get
            {
                float best = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    float w = 0;
                    foreach (var c in line) w += Advance(c);
                    best = Mathf.Max(best, w);
                }
                return best;
            }
        }

        public float preferredHeight
        {
            get
            {
                var rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0;
                int lines = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    lines++;
                    float w = 0;
                    foreach (var c in line)
                    {
                        float a = Advance(c);
                        if (width > 0 && w > 0 && w + a > width) { lines++; w = 0; }
                        w += a;
                    }
                }
                return lines * LineHeight;
            }
        }
    }
}
