// Stand-in for Unity (UnityEngine): time, saved preferences, logging, resources, scenes and the
// engine components that the game's scripts call. The renderer, physics and animation clips are not
// rebuilt: these keep what the scripts set, for the host to act on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float realSeconds)
        {
            frameCount++;
            unscaledDeltaTime = realSeconds;
            realtimeSinceStartup += realSeconds;
            deltaTime = realSeconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    // Kept in a plain file outside the checkout; UNITY_PLAYERPREFS names another file.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "playerprefs.txt");
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            Console.WriteLine("[" + type + "] " + message);
            Application.Raise(message + "", type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static int targetFrameRate = -1;

        internal static void Raise(string condition, LogType type) { logMessageReceived?.Invoke(condition, "", type); }

        // The player saves the preferences on quitting.
        public static void Quit()
        {
            quitting?.Invoke();
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayerWeapon", "EnemyWeapon" };
        /// <summary>
        /// An empty name matches the first blank slot here and gives 3; Unity gives -1 for a name
        /// with no layer.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only objects in Host.assets are found here; Unity loads from the project's Resources
            // folders.
            return Host.assets.TryGetValue(path, out Object o) ? o as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Host.assets.Where(p => p.Key.StartsWith(path + "/")).OrderBy(p => p.Key).Select(p => p.Value).OfType<T>().ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    // Keeps each parameter's last value; a trigger reads true until it is reset.
    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    // Keeps what it played, in played.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the name is kept here; the length, channel, frequency and stream arguments are
            // ignored, while Unity's clip reports them.
            return new AudioClip { name = name };
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Texture, rect and pivot are ignored here; Unity's sprite keeps them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Collider : Component { }

    public class Camera : Component
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // The labels of the last OnGUI pass.
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Shader shader) { name = shader.name; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get { return sharedMaterials.FirstOrDefault(); }
            set { sharedMaterials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    // Heights run 0..1 and are scaled by size.y; heights[y, x].
    public class TerrainData : Object
    {
        float[,] heights = new float[1, 1];
        public Vector3 size = new Vector3(1, 1, 1);

        public int heightmapResolution
        {
            get { return heights.GetLength(0); }
            set { heights = new float[value, value]; }
        }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] h = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    h[y, x] = heights[yBase + y, xBase + x];
            return h;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = values[y, x];
        }
    }

    public class Terrain : Component
    {
        public TerrainData terrainData;
        public Material materialTemplate;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName) { Host.nextScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Host.sceneName }; }
    }
}
