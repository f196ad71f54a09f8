// Stand-in for the Unity engine's assets and downloads (a host program no registry serves). PNG decode and
// encode are StbImageSharp's and StbImageWriteSharp's; WWW reads file:// addresses only. Art is not rebuilt:
// an asset bundle is a text file naming its assets one a line, and a listed asset loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    // Row 0 is the bottom row, as in Unity.
    public class Texture2D : Object
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        internal void Fill(Color color) { Array.Fill(pixels, color); }

        public Color GetPixel(int x, int y)
        {
            return pixels[Math.Max(0, Math.Min(y, height - 1)) * width + Math.Max(0, Math.Min(x, width - 1))];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        // There is no graphics card to upload to.
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color c = pixels[(height - 1 - i / width) * width + i % width];
                float[] channels = { c.r, c.g, c.b, c.a };
                for (int k = 0; k < 4; k++)
                {
                    data[i * 4 + k] = (byte)Math.Round(Mathf.Clamp01(channels[k]) * 255);
                }
            }
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            byte[] d = image.Data;
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[(height - 1 - i / width) * width + i % width] = new Color(d[i * 4] / 255f, d[i * 4 + 1] / 255f, d[i * 4 + 2] / 255f, d[i * 4 + 3] / 255f);
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }

        public Rect rect { get; private set; }
    }

    public class WWW : IDisposable
    {
        private readonly byte[] data;

        // The file is read at once, so the download is done when the first yield returns.
        public WWW(string url)
        {
            try
            {
                if (!url.StartsWith("file://"))
                {
                    throw new IOException("no network here: " + url);
                }
                data = File.ReadAllBytes(url.Substring("file://".Length));
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
        public AssetBundle assetBundle { get { return data == null ? null : new AssetBundle(text); } }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }

        // The file was read whole; nothing native is held.
        public void Dispose()
        {
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            files[fieldName] = contents;
        }
    }

    public class AssetBundle : Object
    {
        private readonly string[] names;

        internal AssetBundle(string text)
        {
            names = text.Split('\n').Select(n => n.Trim()).ToArray();
        }

        // A blank placeholder of T for a listed name (a model has a renderer), null for another.
        public T LoadAsset<T>(string name) where T : Object
        {
            if (destroyed || !names.Contains(name))
            {
                return null;
            }
            Object asset = typeof(T) == typeof(GameObject) ? new GameObject(name, false) : (Object)Activator.CreateInstance(typeof(T), true);
            if (asset is GameObject)
            {
                ((GameObject)asset).AddComponent<Renderer>();
            }
            asset.name = name;
            return (T)asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }
}
