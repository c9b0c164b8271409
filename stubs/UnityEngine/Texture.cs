// Engine stand-in: Texture, Texture2D (PNG through BigGustave), RenderTexture and TextureFormat.
using System;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        protected int w, h;
        public int width => w;
        public int height => h;
    }

    // Pixels are kept as RGBA bytes, row 0 at the top as in a PNG.
    public class Texture2D : Texture
    {
        byte[] pixels;
        readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            w = Math.Max(width, 1); h = Math.Max(height, 1); this.format = format;
            pixels = new byte[w * h * 4];
        }

        // Decodes a PNG and takes its size and pixels; false (texture unchanged) when the bytes are no PNG.
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); } catch (Exception) { return false; }
            w = png.Width; h = png.Height; pixels = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    int i = (y * w + x) * 4;
                    pixels[i] = p.R; pixels[i + 1] = p.G; pixels[i + 2] = p.B; pixels[i + 3] = p.A;
                }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Always RGBA: BigGustave 1.0.6 writes alpha-less images as palette PNGs without a palette.
            bool opaque = format == TextureFormat.RGB24;
            var b = PngBuilder.Create(w, h, true);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 4;
                    b.SetPixel(new Pixel(pixels[i], pixels[i + 1], pixels[i + 2], opaque ? (byte)255 : pixels[i + 3], false), x, y);
                }
            return b.Save();
        }

        // The screen and render textures hold blank (opaque black) pixels.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + (int)source.height && y < h; y++)
                for (int x = destX; x < destX + (int)source.width && x < w; x++)
                {
                    if (x < 0 || y < 0) continue;
                    int i = ((h - 1 - y) * w + x) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0; pixels[i + 3] = 255;
                }
        }

        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
    }
}
