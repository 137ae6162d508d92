// Stand-in for the Unity engine (not rebuilt): the PNG codec behind EncodeToPNG/LoadImage (8-bit, non-interlaced).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] s_Crc;

        static uint Crc(byte[] data, int start, int count)
        {
            if (s_Crc == null)
            {
                s_Crc = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_Crc[n] = c; }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = s_Crc[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }

        static void BE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static uint BE(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            BE(s, (uint)data.Length);
            s.Write(body, 0, body.Length);
            BE(s, Crc(body, 0, body.Length));
        }

        // Rows go top first in the file; texture row 0 is the bottom one.
        public static byte[] Encode(int w, int h, Color32[] px)
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { var c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var ihdr = new MemoryStream();
            BE(ihdr, (uint)w); BE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            var o = new MemoryStream();
            o.Write(Signature, 0, 8);
            Chunk(o, "IHDR", ihdr.ToArray());
            Chunk(o, "IDAT", z.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        public static bool TryDecode(byte[] data, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            if (data == null || data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = (int)BE(data, p);
                string t = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                int d = p + 8;
                if (d + len > data.Length) return false;
                if (t == "IHDR") { w = (int)BE(data, d); h = (int)BE(data, d + 4); depth = data[d + 8]; type = data[d + 9]; interlace = data[d + 12]; }
                else if (t == "PLTE") palette = data.AsSpan(d, len).ToArray();
                else if (t == "tRNS") trns = data.AsSpan(d, len).ToArray();
                else if (t == "IDAT") idat.Write(data, d, len);
                else if (t == "IEND") break;
                p = d + len + 4;
            }
            // Bit depths other than 8 and interlaced files fail here, though Unity's LoadImage
            // decodes them.
            if (w <= 0 || h <= 0 || depth != 8 || interlace != 0) return false;
            int bpp = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (bpp == 0) return false;
            byte[] raw;
            try
            {
                idat.Position = 0;
                var ms = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(ms);
                raw = ms.ToArray();
            }
            catch (InvalidDataException) { return false; }
            int stride = w * bpp;
            if (raw.Length < h * (stride + 1)) return false;
            var prev = new byte[stride];
            var cur = new byte[stride];
            px = new Color32[w * h];
            for (int row = 0; row < h; row++)
            {
                int f = raw[row * (stride + 1)];
                Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int add = f switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Paeth(a, b, c), _ => 0 };
                    cur[i] = (byte)(cur[i] + add);
                }
                int y = h - 1 - row;
                for (int x = 0; x < w; x++)
                {
                    int k = x * bpp;
                    Color32 col = type switch
                    {
                        0 => new Color32(cur[k], cur[k], cur[k], 255),
                        4 => new Color32(cur[k], cur[k], cur[k], cur[k + 1]),
                        2 => new Color32(cur[k], cur[k + 1], cur[k + 2], 255),
                        6 => new Color32(cur[k], cur[k + 1], cur[k + 2], cur[k + 3]),
                        _ => palette != null && cur[k] * 3 + 2 < palette.Length
                            ? new Color32(palette[cur[k] * 3], palette[cur[k] * 3 + 1], palette[cur[k] * 3 + 2], trns != null && cur[k] < trns.Length ? trns[cur[k]] : (byte)255)
                            : new Color32(0, 0, 0, 255)
                    };
                    px[y * w + x] = col;
                }
                (prev, cur) = (cur, prev);
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
