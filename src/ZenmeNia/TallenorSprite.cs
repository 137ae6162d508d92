using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
    public static class TallenorSprite
    {
        /// <summary>
        /// Shows the sprite at the Resources path on the image, at the sprite's own size when asked.
        /// </summary>
        public static void SetSprite(Image image, string path, bool nativeSize = false)
        {
            if (image == null)
            {
                return;
            }
            image.sprite = Resources.Load<Sprite>(path);
            if (nativeSize)
            {
                image.SetNativeSize();
            }
        }
    }
}
