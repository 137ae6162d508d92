// Stand-in for the Unity engine (not rebuilt): WWW reading file:// URLs at once; other URLs fail (no network here).
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] m_Bytes;
        public string error { get; }
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            try
            {
                if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) error = "Cannot connect to destination host";
                else m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring("file://".Length)));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) { error = e.Message; }
        }

        // A texture decoded from the PNG data; a blank one (as Unity gives) when the data is not an image.
        public Texture2D textureNonReadable
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (m_Bytes == null || !t.LoadImage(m_Bytes)) t = new Texture2D(8, 8);
                return t;
            }
        }

        public void Dispose() { }
    }
}
