// Stand-in for Unity's assets and their loading: Resources.Load (an asset registered with the host for the
// path; else a text file under the game's Resources folder whose path without its last extension is the
// asked path, as a TextAsset; else a blank placeholder of the asked type, a GameObject for an untyped load),
// TextAsset, Sprite, Texture2D, AudioClip, AssetBundle (Unity's bundle format is the engine's own: a
// stand-in bundle is a plain file whose lines name its assets; only those load from it, like Resources;
// a missing file gives no bundle), and WWW, which really reads file:// and http:// URLs (a URL without a
// scheme is a file path).
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? ""))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public TextAsset() : this("")
        {
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_Data = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D() : this(2, 2)
        {
        }

        /// <summary>Keeps the encoded image; reads the size of a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            m_Data = data ?? new byte[0];
            // Only a PNG header sets the size here. Bytes 16 to 23 hold the IHDR width and height
            // as big-endian ints, so 00 00 01 00 gives 256. Unity decodes the image, including
            // JPEG, and returns false for data it cannot decode. This stub returns true for any
            // non-empty data, and a JPEG keeps the old size.
            if (m_Data.Length >= 24 && m_Data[0] == 0x89 && m_Data[1] == (byte)'P')
            {
                width = (m_Data[16] << 24) | (m_Data[17] << 16) | (m_Data[18] << 8) | m_Data[19];
                height = (m_Data[20] << 24) | (m_Data[21] << 16) | (m_Data[22] << 8) | m_Data[23];
            }
            return m_Data.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (Host.Assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            string lastPart = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string folder = Path.GetDirectoryName(Path.Combine(Host.ResourcesPath, path));
                if (Directory.Exists(folder))
                {
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        if (Path.GetFileNameWithoutExtension(file) == lastPart)
                        {
                            TextAsset text = new TextAsset(File.ReadAllBytes(file));
                            text.name = lastPart;
                            return text;
                        }
                    }
                }
            }
            // Unity gives null for a path with no asset. For an untyped or GameObject load, this
            // stub instead returns a GameObject marked as an asset. For other types it returns a
            // new blank instance, unless the type is abstract or lacks a public parameterless
            // constructor.
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
            {
                GameObject placeholder = new GameObject(lastPart, true);
                placeholder.m_IsAsset = true;
                return placeholder;
            }
            if (systemTypeInstance.IsAbstract || systemTypeInstance.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            Object blank = (Object)Activator.CreateInstance(systemTypeInstance);
            blank.name = lastPart;
            return blank;
        }
    }

    public class AssetBundle : Object
    {
        readonly string[] m_Names;

        internal AssetBundle(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes ?? new byte[0]);
            m_Names = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path)) : null;
        }

        public string[] GetAllAssetNames()
        {
            return (string[])m_Names.Clone();
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest))
            {
                AssetBundleManifest manifest = new AssetBundleManifest(GetAllAssetNames());
                manifest.name = name;
                return manifest;
            }
            return Array.Exists(m_Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) ? Resources.Load(name, type) : null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        /// <summary>
        /// Unity frees the bundle here. This stub keeps it, so it can still load assets afterwards.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly string[] m_Bundles;

        internal AssetBundleManifest(string[] bundles)
        {
            m_Bundles = bundles;
        }

        public string[] GetAllAssetBundles()
        {
            return (string[])m_Bundles.Clone();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly System.Net.Http.HttpClient s_Client = new System.Net.Http.HttpClient();
        readonly string m_Url;
        volatile bool m_IsDone;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            m_Url = url;
            Task.Run(() => Fetch());
        }

        void Fetch()
        {
            try
            {
                if (m_Url.StartsWith("http://") || m_Url.StartsWith("https://"))
                {
                    using (System.Net.Http.HttpResponseMessage response = s_Client.GetAsync(m_Url).Result)
                    {
                        m_Bytes = response.Content.ReadAsByteArrayAsync().Result;
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    string path = m_Url.StartsWith("file://") ? "/" + m_Url.Substring(7).TrimStart('/') : m_Url;
                    m_Bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                m_Error = inner.Message;
                m_Bytes = new byte[0];
            }
            m_IsDone = true;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public override bool keepWaiting
        {
            get { return !m_IsDone; }
        }

        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_IsDone ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_IsDone && m_Error == null)
                {
                    m_Bundle = new AssetBundle(m_Bytes);
                }
                return m_Bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D();
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene becomes the active one at the end of the frame; every object not kept by DontDestroyOnLoad is destroyed. Scene files are not written, so a scene brings no objects.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Host.LoadScene(sceneName);
        }
    }
}
