// Stand-in for the Unity engine (not Unity's code): downloads (WWW), textures with real PNG through
// BigGustave, asset bundles (a text file: the main asset's name, then the prefab's component type
// names, one a line), audio, animators, particle systems and the Android Java bridge.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using BigGustave;

namespace UnityEngine
{
    // http(s) through HttpClient, file:// from disk. A download finishes by the next frame.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        readonly Task<byte[]> task;
        bool done;
        string failure;
        byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
            Player.pending.Add(this);
        }

        static async Task<byte[]> Fetch(string url)
        {
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                while (path.StartsWith("//"))
                {
                    path = path.Substring(1);
                }
                return await File.ReadAllBytesAsync(path);
            }
            using (HttpResponseMessage response = await client.GetAsync(url))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        internal void Finish()
        {
            try
            {
                data = task.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Jumps from 0 to 1 when Finish runs; Unity's WWW reports fractional progress while
            // the download runs.
            get { return done ? 1f : 0f; }
        }

        // Null when the download went fine.
        public string error
        {
            get { return failure; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public Texture2D texture
        {
            // Only PNG decodes here, and other data gives null, whereas Unity also reads JPG and,
            // for data that is no image, returns a small question-mark texture.
            get { return Texture2D.FromPNG(data); }
        }

        public AudioClip audioClip
        {
            // No sound data is decoded from the bytes, unlike Unity, which builds the clip from
            // the downloaded audio.
            get { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
        }

        // The engine's bundle format is its own; here a bundle is a text file: the main asset's name on
        // its first line, then the prefab's component type names, one a line.
        public AssetBundle assetBundle
        {
            get { return new AssetBundle(text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray()); }
        }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24
    }

    public sealed class Texture2D : Texture
    {
        internal readonly Color[] pixels;
        public readonly int width;
        public readonly int height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Reads the frame, which is blank: nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // source, destX and destY are ignored and every pixel is overwritten, whereas Unity
            // copies only the source rectangle of the active render target, placed at destX,
            // destY.
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.black;
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, false);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    png.SetPixel((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), x, y);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                png.Save(stream);
                return stream.ToArray();
            }
        }

        internal static Texture2D FromPNG(byte[] bytes)
        {
            try
            {
                Png png = Png.Open(bytes, (IChunkVisitor)null);
                Texture2D t = new Texture2D(png.Width, png.Height, TextureFormat.RGB24, false);
                for (int y = 0; y < png.Height; y++)
                {
                    for (int x = 0; x < png.Width; x++)
                    {
                        Pixel p = png.GetPixel(x, y);
                        t.pixels[(png.Height - 1 - y) * png.Width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                    }
                }
                return t;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public sealed class AssetBundle : Object
    {
        readonly Object main;
        readonly string[] components;

        internal AssetBundle(string[] lines)
        {
            main = new Object { name = lines[0] };
            components = lines.Skip(1).ToArray();
        }

        public Object mainAsset
        {
            get { return main; }
        }

        // A prefab of that name, outside the scene, with the bundle's components (types found by name
        // among the loaded assemblies).
        public Object LoadAsset(string name, Type type)
        {
            // The type argument is ignored, unlike Unity, which looks for an asset of that name
            // and type.
            Player.makingPrefab = true;
            try
            {
                GameObject prefab = new GameObject(name);
                foreach (string component in components)
                {
                    prefab.AddComponent(ComponentType(component));
                }
                return prefab;
            }
            finally
            {
                Player.makingPrefab = false;
            }
        }

        static Type ComponentType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => new[] { a.GetType(name), a.GetType("UnityEngine." + name) })
                .First(t => t != null);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        internal bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip != null;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    // Remembers the triggers set and the state played.
    public sealed class Animator : Behaviour
    {
        internal readonly System.Collections.Generic.List<string> triggers = new System.Collections.Generic.List<string>();
        internal string state;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    // Plays from the start (Unity's play-on-awake); alive while playing and, unless it loops, for its duration.
    public sealed class ParticleSystem : Component
    {
        internal bool loop;
        internal float duration = 5f;
        internal bool playing;
        internal bool paused;
        internal float started;

        public void Play(bool withChildren)
        {
            Each(withChildren, p => { p.playing = true; p.paused = false; p.started = Time.time; });
        }

        public void Stop(bool withChildren)
        {
            Each(withChildren, p => { p.playing = false; p.paused = false; });
        }

        public void Pause(bool withChildren)
        {
            Each(withChildren, p => p.paused = p.playing);
        }

        public bool IsAlive(bool withChildren)
        {
            return (withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
                .Any(p => p.paused || (p.playing && (p.loop || Time.time - p.started < p.duration)));
        }

        void Each(bool withChildren, Action<ParticleSystem> act)
        {
            Array.ForEach(withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }, act);
        }
    }

    // Calls the static method of the C# class with that full name: the phone's Java plugin stand-in.
    public class AndroidJavaClass
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public).Invoke(null, args);
        }
    }
}
