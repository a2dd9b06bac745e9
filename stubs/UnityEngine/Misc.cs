// Stand-in for the rest of the engine that the scripts in src/ call: logging, settings, input,
// audio, animation, rendering state, Resources and the phone's Java bridge. Each keeps the state
// its callers read back; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString(), false); }
        public static void LogError(object message) { Host.Log(message == null ? "Null" : message.ToString(), true); }
        /// <summary>
        /// Both draw calls are empty here, unlike Unity, which draws them in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color)) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color)) { }
    }

    /// <summary>Editor drawing: nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, unlike Unity, which
        /// writes them to disk and keeps them between runs.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    /// <summary>
    /// Only these keys exist, and their numbers differ from Unity's KeyCode values, so casting to
    /// or from int gives other keys.
    /// </summary>
    public enum KeyCode { None, A, D, R, S, W, Space }

    public static class Input
    {
        static HashSet<KeyCode> previous = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static void BeginFrame()
        {
            pressed = new HashSet<KeyCode>(Host.keys);
            pressed.ExceptWith(previous);
            previous = new HashSet<KeyCode>(Host.keys);
        }
        internal static void Reset() { previous.Clear(); pressed.Clear(); }
        public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed text here, where Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Only sets a flag for the host, where Unity ends the player.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        static string _os;
        /// <summary>This machine's OS text, unless the host has set another.</summary>
        public static string operatingSystem
        {
            get { return _os ?? RuntimeInformation.OSDescription; }
            set { _os = value; }
        }
        public static string deviceModel
        {
            get
            {
                string path = "/sys/devices/virtual/dmi/id/product_name";
                string model = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
                return model.Length > 0 ? model : Environment.MachineName;
            }
        }
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = "/etc/machine-id";
                string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
                return id.Length > 0 ? id : Environment.MachineName;
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool ignoreListenerPause;
        public bool isPlaying { get; private set; }
        /// <summary>Host: every clip it played, in order.</summary>
        public List<AudioClip> Played = new List<AudioClip>();
        public void Play()
        {
            // The end of a clip never clears isPlaying here, unlike Unity, where it turns false
            // once playback stops.
            isPlaying = clip != null;
            if (clip != null) Played.Add(clip);
        }
        public void PlayOneShot(AudioClip clip) { Played.Add(clip); }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public class Animation : Behaviour
    {
        /// <summary>Host: the names played, "" for the default clip.</summary>
        public List<string> Played = new List<string>();
        /// <summary>
        /// Always true here, where Unity returns false when the clip cannot be played.
        /// </summary>
        public bool Play() { Played.Add(""); return true; }
        public bool Play(string animation) { Played.Add(animation); return true; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
    }

    public class Animator : Behaviour
    {
        string state = "Normal";
        /// <summary>
        /// The trigger name becomes the current state at once, where Unity's trigger only fires a
        /// transition set in the controller; the layer index is ignored.
        /// </summary>
        public void SetTrigger(string name) { state = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public class ParticleSystem : Component
    {
        float arc = 360;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Emit(int count) { particleCount += count; }
        public ShapeModule shape { get { return new ShapeModule { system = this }; } }
        public struct ShapeModule
        {
            internal ParticleSystem system;
            public float arc { get { return system.arc; } set { system.arc = value; } }
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
        /// <summary>Linear between keys, held at the first and last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                // Unity instead interpolates with each key's tangents, which this stub does not
                // store.
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Texture : Object { }
    public class Mesh : Object { }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Behaviour
    {
        Material _material;
        public Material material
        {
            // Gives a new empty material named after the renderer, where Unity copies the shared
            // material into an instance.
            get { return _material ?? (_material = new Material { name = name }); }
            set { _material = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }
    public class LineRenderer : Renderer
    {
        /// <summary>Host: the two ends of the line.</summary>
        public Vector3[] Positions = new Vector3[2];
        /// <summary>
        /// Only indexes 0 and 1 exist, where Unity sizes the line by positionCount.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { Positions[index] = position; }
    }

    public class CanvasGroup : Component { public float alpha = 1; }
    public class Canvas : Behaviour { }

    public static class RenderSettings
    {
        public static Material skybox
        {
            get { return Engine.activeScene == null ? null : Engine.activeScene.skybox; }
            set { if (Engine.activeScene != null) Engine.activeScene.skybox = value; }
        }
        public static Color ambientSkyColor
        {
            get { return Engine.activeScene == null ? default(Color) : Engine.activeScene.ambientSkyColor; }
            set { if (Engine.activeScene != null) Engine.activeScene.ambientSkyColor = value; }
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        /// <summary>
        /// A fixed list, where Unity returns the quality levels set in the project.
        /// </summary>
        public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }
    }

    public static class LayerMask
    {
        static List<string> layers;
        /// <summary>The layer's index in ProjectSettings/TagManager.asset beside the build, -1 for
        /// an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new List<string>();
                bool inLayers = false;
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
                {
                    if (line.Trim() == "layers:") inLayers = true;
                    else if (inLayers && line.TrimStart().StartsWith("-")) layers.Add(line.Trim().Substring(1).Trim());
                    else if (inLayers) break;
                }
            }
            return string.IsNullOrEmpty(layerName) ? -1 : layers.IndexOf(layerName);
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>
        /// Only sound files as AudioClip and .mat files as Material are recognised, where Unity
        /// loads any asset type from Resources.
        /// </summary>
        static Object LoadFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (type.IsAssignableFrom(typeof(AudioClip)) && (ext == ".wav" || ext == ".ogg" || ext == ".mp3")) return new AudioClip { name = name };
            if (type.IsAssignableFrom(typeof(Material)) && ext == ".mat") return new Material { name = name };
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found)) return (T)found;
            Func<GameObject> build;
            if (typeof(T) == typeof(GameObject) && Host.prefabs.TryGetValue(path, out build)) found = Engine.BuildAsset(build);
            else
            {
                string dir = Path.Combine(root, Path.GetDirectoryName(path));
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                        if ((found = LoadFile(file, typeof(T))) != null) break;
                }
            }
            if (found != null) cache[key] = found;
            return (T)found;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> all = new List<T>();
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return all.ToArray();
            foreach (string file in Directory.GetFiles(dir))
            {
                T found = Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)));
                if (found != null && !all.Contains(found)) all.Add(found);
            }
            return all.ToArray();
        }
    }

    /// <summary>The phone's Java side: only the UnityPlayer's current activity, which answers
    /// GetMusicVolume with the volume the host set.</summary>
    public class AndroidJavaObject
    {
        protected string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "activity" && methodName == "GetMusicVolume") return (T)(object)Host.MusicVolume;
            throw new Exception("No such Java method: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
            throw new Exception("No such Java field: " + className + "." + fieldName);
        }
    }
}

namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static float renderScale = 1;
        public static float renderViewportScale = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
