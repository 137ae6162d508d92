using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Screenshots through a camera.
    /// </summary>
    public static class TallenorShot
    {
        /// <summary>
        /// Renders the camera at scale times the screen size and reads the scaled rect into a new
        /// texture: a 1547x1080 rect at 0.287 gives a 444x310 texture.
        /// </summary>
        public static Texture2D CaptureScreen(Rect pRect, Camera pCamera, float pScale, TextureFormat pFormat)
        {
            int tWidth = Mathf.RoundToInt(pRect.width * pScale);
            int tHeight = Mathf.RoundToInt(pRect.height * pScale);
            RenderTexture tTarget = new RenderTexture(Mathf.RoundToInt(Screen.width * pScale), Mathf.RoundToInt(Screen.height * pScale), 24);
            RenderTexture tOldTarget = pCamera.targetTexture;
            pCamera.targetTexture = tTarget;
            pCamera.Render();
            pCamera.targetTexture = tOldTarget;

            RenderTexture tOldActive = RenderTexture.active;
            RenderTexture.active = tTarget;
            Texture2D tTexture = new Texture2D(tWidth, tHeight, pFormat, false);
            tTexture.ReadPixels(new Rect(pRect.x * pScale, pRect.y * pScale, tWidth, tHeight), 0, 0);
            tTexture.Apply();
            RenderTexture.active = tOldActive;
            tTarget.Release();
            return tTexture;
        }
    }
}
