using UnityEngine;

namespace Game
{
    /// <summary>
    /// The hair colours, numbered from 1: the colour each shows (ParticleColors, hex) and the paint
    /// data that dyes the hair in it.
    /// </summary>
    public class HairColorData
    {
        private static HairColorData s_Instance;

        public static HairColorData Instance
        {
            get { return s_Instance ?? (s_Instance = new HairColorData()); }
        }

        public readonly string[] ParticleColors =
        {
            "2B1B14", "5A3A22", "8B5A2B", "C68642", "E8C07D", "F5E6A8", "D9D9D9", "1F1F1F",
            "B03A2E", "E74C3C", "F1948A", "FF69B4", "C71585", "8E44AD", "5B2C6F", "2E86C1",
            "5DADE2", "17A589", "58D68D", "F4D03F", "E67E22", "A04000", "784212", "FDFEFE",
        };

        /// <summary>
        /// Null for a number that is no colour (0, the default of a role that was never dyed).
        /// </summary>
        public HairPaintingData GetPaintData(int index)
        {
            if (index < 1 || index > ParticleColors.Length)
            {
                return null;
            }
            return new HairPaintingData { index = index };
        }

        /// <summary>
        /// Tints the renderer's material in the data's colour (white when there is none).
        /// </summary>
        public void SetHairMaterial(Renderer renderer, HairPaintingData data)
        {
            Color color = data == null ? Color.white : HairSalonData.Instance.GetChangeColorByIndex(data.index);
            renderer.material.SetColor("_Color", color);
        }
    }
}
