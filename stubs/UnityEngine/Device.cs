// Stand-in for Unity's renderer, audio and Android bridge, which are not rebuilt: plain parts that keep
// what they are given. The renderer stand-in draws nothing; a RenderTexture's content names the passes that
// produced it (Blit with a material wraps the source in the shader's name), so an image effect can be
// followed. AudioSource plays nothing and keeps clip, volume, loop and isPlaying. The Android classes stand
// for the Android activity: every call is recorded in Host.AndroidCalls and returns a default value
// (a new AndroidJavaObject where one is asked for).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public bool isSupported { get; set; } = true;

        /// <summary>
        /// Unity gives null for a name that no shader has. This stub makes a shader for any name,
        /// and it counts as supported unless isSupported is set to false.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Shader shader { get; private set; }
        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public float GetFloat(string name) { return m_Values.ContainsKey(name) ? (float)m_Values[name] : 0f; }
        public Vector4 GetVector(string name) { return m_Values.ContainsKey(name) ? (Vector4)m_Values[name] : new Vector4(); }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Temporary = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public RenderTextureFormat format { get; private set; }

        /// <summary>Stand-in only: what the renderer stand-in drew into this texture.</summary>
        public string content = "";

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture texture = new RenderTexture(width, height, depthBuffer, format);
            s_Temporary.Add(texture);
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            s_Temporary.Remove(temp);
        }

        /// <summary>Stand-in only: temporaries taken and not yet released.</summary>
        public static int temporaryCount
        {
            get { return s_Temporary.Count; }
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            dest.content = source is RenderTexture ? ((RenderTexture)source).content : source.name;
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blit(source, dest);
            dest.content = mat.shader.name + "(" + dest.content + ")";
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        /// <summary>Renders the camera: the frame (named after the camera) goes through each OnRenderImage on its object, each given a destination that already holds its source, into targetTexture.</summary>
        public void Render()
        {
            RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
            source.content = name;
            foreach (Component c in gameObject.GetComponents<Component>())
            {
                System.Reflection.MethodInfo effect = c.GetType().GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (effect != null && c is Behaviour && ((Behaviour)c).enabled)
                {
                    RenderTexture dest = new RenderTexture(source.width, source.height, 24);
                    dest.content = source.content;
                    effect.Invoke(c, new object[] { source, dest });
                    source = dest;
                }
            }
            if (targetTexture != null)
            {
                Graphics.Blit(source, targetTexture);
            }
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material(null);
    }

    public class ParticleSystem : Component
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        float m_Volume = 1f;

        public AudioClip clip;
        public bool loop;
        public bool mute;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that does not loop. Unity clears it
            // when such a clip ends.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    [Serializable]
    public class Gradient
    {
    }

    [Serializable]
    public class AnimationCurve
    {
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string m_Name;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Name = className;
            if (args.Length > 0)
            {
                Host.AndroidCalls.Add("new " + className + Args(args));
            }
        }

        static string Args(object[] args)
        {
            return "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
        }

        T Record<T>(string call, object[] args)
        {
            string line = m_Name + "." + call + Args(args);
            Host.AndroidCalls.Add(line);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(line);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Record<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Record<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Record<object>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Record<T>(methodName, args); }

        /// <summary>
        /// Unlike the Call methods, a static field read is not recorded in Host.AndroidCalls. An
        /// AndroidJavaObject asked for is named after the class and field, and any other type gives
        /// its default value, where Unity reads the Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_Name + "." + fieldName);
            }
            return default(T);
        }

        public override string ToString()
        {
            return m_Name;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
