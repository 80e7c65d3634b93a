// Stand-in for Unity's assets (no Unity here): Resources (what StandInHost.RegisterResource holds,
// else files under RALVIZO_RESOURCES_DIR or <dataRoot>/Resources), TextAsset, textures, sprites,
// materials, meshes, audio clips and asset bundles as plain holders of their data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly string[] textExt = { ".txt", ".bytes", ".json", ".sql" }, imageExt = { ".png", ".jpg" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (StandInHost.resources.TryGetValue(path, out var asset))
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            var dir = Environment.GetEnvironmentVariable("RALVIZO_RESOURCES_DIR");
            var basePath = Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(Application.dataRoot, "Resources") : dir, path);
            Object found = null;
            var text = textExt.Select(e => basePath + e).FirstOrDefault(File.Exists);
            var image = imageExt.Select(e => basePath + e).FirstOrDefault(File.Exists);
            if (text != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                found = new TextAsset(File.ReadAllBytes(text));
            else if (image != null)
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(image));
                found = systemTypeInstance == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            if (found == null || !systemTypeInstance.IsInstanceOfType(found)) return null;
            found.name = Path.GetFileName(path);
            return found;
        }

        /// <summary>
        /// Nothing is unloaded in this stub; the operation only completes on the next frame, where
        /// Unity frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            StandInHost.OnNextFrame(() => op.done = true);
            return op;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] encoded;
        public Texture2D(int width, int height) { w = width; h = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored here, where Unity keeps both on the texture.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // Keeps the bytes; the size is read from the PNG or JPEG header.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            encoded = data;
            if (data[0] == 0x89 && data[1] == 'P')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
            {
                if (data[i] != 0xFF) return false;
                int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    h = (data[i + 5] << 8) | data[i + 6];
                    w = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        /// <summary>
        /// The pivot and pixelsPerUnit are dropped in this stub, where Unity stores them on the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        /// <summary>
        /// The shader is ignored in this stub, where Unity keeps it as the material's shader.
        /// </summary>
        public Material(Shader shader) { }

        T Get<T>(string name) { return props.TryGetValue(name, out var v) && v is T t ? t : default(T); }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { set { SetTextureOffset("_MainTex", value); } }
        public void SetColor(string name, Color color) { props[name] = color; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInt(string name, int value) { props[name] = (float)value; }
        public void SetVector(string name, Vector4 vector) { props[name] = vector; }
        public void SetTexture(string name, Texture texture) { props[name] = texture; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public void SetTextureOffset(string name, Vector2 offset) { props[name + "_ST_offset"] = offset; }
        public Vector2 GetTextureOffset(string name) { return Get<Vector2>(name + "_ST_offset"); }
        public void SetTextureScale(string name, Vector2 scale) { props[name + "_ST_scale"] = scale; }
        public Vector2 GetTextureScale(string name) { return props.ContainsKey(name + "_ST_scale") ? Get<Vector2>(name + "_ST_scale") : Vector2.one; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
    }

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public sealed class AudioClip : Object
    {
        float[] samples;
        /// <summary>
        /// Only the name and a zeroed sample buffer are kept here; frequency, channels and stream
        /// are not stored as Unity stores them.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = new float[lengthSamples * channels] };
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, samples, offsetSamples, Math.Min(data.Length, samples.Length - offsetSamples));
            return true;
        }
    }

    public sealed class RuntimeAnimatorController : Object { }

    public class ScriptableObject : Object { }

    // An asset bundle keeps its bytes; its assets are what StandInHost.RegisterResource registered
    // under the asset's name.
    public class AssetBundle : Object
    {
        internal byte[] bytes;
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle { bytes = binary }; }
        public AssetBundleRequest LoadAssetAsync(string name)
        {
            var request = new AssetBundleRequest();
            StandInHost.resources.TryGetValue(name, out request.loaded);
            StandInHost.OnNextFrame(() => request.done = true);
            return request;
        }
        /// <summary>
        /// The argument is ignored here, where Unity destroys the assets loaded from the bundle
        /// when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { bytes = null; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
        public Object[] allAssets { get { return loaded == null ? new Object[0] : new[] { loaded }; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
    }

    public class AssetBundleManifest : Object
    {
        /// <summary>
        /// The manifest is always empty in this stub, with no names, no dependencies and a default
        /// hash, where Unity reads them from the built manifest.
        /// </summary>
        public string[] GetAllAssetBundlesWithVariant() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
    }
}
