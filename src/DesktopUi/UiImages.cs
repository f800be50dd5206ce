/*
 * Turns image bytes into MonoGame textures whose colors are premultiplied by alpha, either at full
 * size or downscaled with a box filter. TryLoadLogo reads bytes from the pak through GameCore, or
 * else from the Logos folder, and passes them to FromBytes. TryLoadFile reads a file and shrinks
 * it, and Pixel makes a one-pixel white texture. The Try methods catch every exception and return
 * null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;

namespace ZalveTix.DesktopUi
{
    /// <summary>Decodes images into MonoGame textures.</summary>
    internal static class UiImages
    {
        /// <summary>Decodes an image from memory into a texture. The pixels are stored with premultiplied alpha.</summary>
        public static Texture2D FromBytes(GraphicsDevice device, byte[] data)
        {
            // Decoding always asks for four channels, so the data is RGBA with 4 bytes per pixel.
            var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var pre = new byte[img.Data.Length];
            for (int i = 0; i + 3 < pre.Length; i += 4)
            {
                int a = img.Data[i + 3];
                // Premultiplication: red 200 at alpha 128 becomes 200*128/255 = 100.
                pre[i] = (byte)(img.Data[i] * a / 255);
                pre[i + 1] = (byte)(img.Data[i + 1] * a / 255);
                pre[i + 2] = (byte)(img.Data[i + 2] * a / 255);
                pre[i + 3] = (byte)a;
            }
            var tex = new Texture2D(device, img.Width, img.Height, false, SurfaceFormat.Color);
            tex.SetData(pre);
            return tex;
        }

        /// <summary>Loads a texture out of a file, downsampled to at most the given pixel dimension.</summary>
        public static Texture2D TryLoadFile(GraphicsDevice device, string path, int maxSide)
        {
            try
            {
                if (!System.IO.File.Exists(path)) return null;
                var img = StbImageSharp.ImageResult.FromMemory(System.IO.File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                int sw = img.Width, sh = img.Height;
                if (sw <= 0 || sh <= 0) return null;
                int dw = sw, dh = sh;
                int big = System.Math.Max(sw, sh);
                if (big > maxSide)
                {
                    // Scales the longer side to maxSide and the other side in proportion, at least
                    // 1: 1024x512 with maxSide 256 becomes 256x128. The long arithmetic keeps the
                    // products from overflowing int.
                    dw = System.Math.Max(1, (int)((long)sw * maxSide / big));
                    dh = System.Math.Max(1, (int)((long)sh * maxSide / big));
                }
                var outPixels = new byte[dw * dh * 4];
                for (int y = 0; y < dh; y++)
                {
                    // Each output row covers source rows y0 up to y1, and always at least one row;
                    // in the 1024x512 example each output pixel averages a 4x4 block.
                    int y0 = (int)((long)y * sh / dh);
                    int y1 = System.Math.Max(y0 + 1, (int)((long)(y + 1) * sh / dh));
                    for (int x = 0; x < dw; x++)
                    {
                        int x0 = (int)((long)x * sw / dw);
                        int x1 = System.Math.Max(x0 + 1, (int)((long)(x + 1) * sw / dw));
                        long rs = 0, gs = 0, bs = 0, asum = 0;
                        int count = 0;
                        for (int yy = y0; yy < y1 && yy < sh; yy++)
                            for (int xx = x0; xx < x1 && xx < sw; xx++)
                            {
                                int o = (yy * sw + xx) * 4;
                                int a = img.Data[o + 3];
                                // Colors are weighted by alpha, so transparent pixels add no color
                                // and the result comes out premultiplied, as in FromBytes.
                                rs += img.Data[o] * a;
                                gs += img.Data[o + 1] * a;
                                bs += img.Data[o + 2] * a;
                                asum += a;
                                count++;
                            }
                        int di = (y * dw + x) * 4;
                        // A block with zero total alpha keeps the array's zero bytes, which is
                        // transparent black.
                        if (count > 0 && asum > 0)
                        {
                            // Dividing by 255 removes the alpha weighting and dividing by count
                            // averages the block: red 255 at alpha 255 next to any pixel at alpha
                            // 0 gives red 127 and alpha 127.
                            outPixels[di] = (byte)(rs / 255 / count);
                            outPixels[di + 1] = (byte)(gs / 255 / count);
                            outPixels[di + 2] = (byte)(bs / 255 / count);
                            outPixels[di + 3] = (byte)(asum / count);
                        }
                    }
                }
                var tex = new Texture2D(device, dw, dh, false, SurfaceFormat.Color);
                tex.SetData(outPixels);
                return tex;
            }
            catch { return null; }
        }

        /// <summary>
        /// A 1x1 white texture that can be tinted for solid fills.
        /// </summary>
        public static Texture2D Pixel(GraphicsDevice device)
        {
            var t = new Texture2D(device, 1, 1, false, SurfaceFormat.Color);
            t.SetData(new[] { Color.White });
            return t;
        }

        /// <summary>Loads the festival logo, first from the pak, then from the logos folder. Returns null on failure.</summary>
        public static Texture2D TryLoadLogo(GraphicsDevice device, GameCore core, string fileName)
        {
            try
            {
                // A pak entry wins; the Logos folder is read only when ReadPakEntry returns null.
                var bytes = core.ReadPakEntry("Logos/" + fileName);
                if (bytes == null)
                {
                    string p = System.IO.Path.Combine(AppContext.BaseDirectory, "Logos", fileName);
                    if (File.Exists(p)) bytes = File.ReadAllBytes(p);
                }
                return bytes == null ? null : FromBytes(device, bytes);
            }
            catch { return null; }
        }
    }
}
