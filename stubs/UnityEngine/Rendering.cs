// Stand-in for Unity's textures, renderers, cameras, colliders, animators and audio: no drawing or sound, only their state.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        TextureFormat format;

        Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0.804f, 0.804f, 0.804f, 0.804f);
        }

        int Index(int x, int y)
        {
            x %= width; if (x < 0) x += width;
            y %= height; if (y < 0) y += height;
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }

        public void SetPixel(int x, int y, Color c)
        {
            if (format == TextureFormat.RGB24) c.a = 1;
            pixels[Index(x, y)] = c;
        }

        public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length && i < colors.Length; i++) SetPixel(i % width, i / width, colors[i]);
        }

        /// <summary>
        /// Does nothing here, while Unity's Apply uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        // rows are written top first, as in the image file
        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = GetPixel(x, y);
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            using (MemoryStream stream = new MemoryStream())
            {
                builder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Only PNG data loads in this stub, through BigGustave; JPG data returns false, where
        /// Unity would decode it.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try
            {
                using (MemoryStream stream = new MemoryStream(data)) png = Png.Open(stream);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    SetPixel(x, y, new Color32(p.R, p.G, p.B, png.HasAlphaChannel ? p.A : (byte)255));
                }
            return true;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool on = true;
        [SerializeField] Material shared;
        Material own;

        public bool enabled { get { return on; } set { on = value; } }
        public Material sharedMaterial { get { return shared ?? (shared = new Material()); } set { shared = value; own = null; } }
        public Material material { get { return own ?? (own = new Material(sharedMaterial)); } set { own = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>
        /// Returns a ray from the camera's position whose direction is the viewport point itself,
        /// unlike Unity, which projects the point through the camera.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 point) { return new Ray(transform.position, point); }
    }

    public class Collider : Component
    {
        [SerializeField] bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
    }

    public class MeshCollider : Collider
    {
    }

    // the ray hits what the device aims at: an active object with an enabled collider
    public static class Physics
    {
        /// <summary>
        /// The ray, maxDistance and layerMask are ignored here, and the hit point is the target's
        /// position, not a surface point as in Unity.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = new RaycastHit();
            GameObject target = Engine.aimed;
            Collider collider = target == null || !target.activeInHierarchy ? null : target.GetComponent<Collider>();
            if (collider == null || !collider.enabled) return false;
            hit.collider = collider;
            hit.textureCoord = Engine.aimedUV;
            hit.point = target.transform.position;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class AudioClip : Object
    {
    }

    // what a source plays goes to the device's output
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        /// <summary>
        /// Only logs the clip; unlike Unity nothing is heard, and loop is never used.
        /// </summary>
        public void Play()
        {
            if (clip != null) Engine.Log("play " + clip.name + " (" + name + ", volume " + volume.ToString("0.##") + ")");
        }

        public void PlayOneShot(AudioClip c, float scale = 1)
        {
            if (c != null) Engine.Log("play " + c.name + " (" + name + ", volume " + (volume * scale).ToString("0.##") + ")");
        }
    }
}
