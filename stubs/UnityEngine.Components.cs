// Stand-in for UnityEngine built-in components and platform statics: Camera, Canvas, renderers, colliders, audio, Animator, Application, Screen, Physics, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        /// <summary>
        /// Always reports WindowsPlayer, whereas Unity reports the platform the player is actually
        /// running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1080 by 1920 here, while Unity returns the current screen
        /// or window size in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>No physics is simulated, so layer collisions change nothing.</summary>
    public static class Physics
    {
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
        }
    }

    /// <summary>Ids are handed out per name on first use; "Default" is 0.</summary>
    public static class SortingLayer
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id))
            {
                s_Ids[name] = id = s_Ids.Count;
            }
            return id;
        }
    }

    /// <summary>Kept as a JSON dictionary in DataFolder/prefs.json; every Set writes the file.</summary>
    public static class PlayerPrefs
    {
        private static readonly JsonSerializerOptions s_Json =
            new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
        private static Dictionary<string, string> s_Values;

        private static string FilePath => Path.Combine(EngineLoop.DataFolder, "prefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        internal static void Unload() => s_Values = null;

        private static string Get(string key, char kind) =>
            Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;

        private static void Set(string key, char kind, string value)
        {
            Values[key] = kind + ":" + value;
            Save();
        }

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Get(key, 'f') is string s ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");

        public static void Save()
        {
            Directory.CreateDirectory(EngineLoop.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, s_Json));
        }
    }

    /// <summary>Screen and world coordinates coincide in the stand-in (identity camera).</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }

    /// <summary>main = first enabled active camera tagged "MainCamera", else the first camera in the scene.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera[] all = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Camera>()).ToArray();
                return all.FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the point unchanged, z included, whereas Unity projects it through the camera
        /// and uses z as the distance from the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }

        /// <summary>
        /// Only a setter exists here, while Unity's sortingLayerName can also be read.
        /// </summary>
        public string sortingLayerName
        {
            set => sortingLayerID = SortingLayer.NameToID(value);
        }
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>Draws nothing, so there is no trail to clear.</summary>
    public sealed class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
    }

    /// <summary>Nothing animates, and nothing reads the parameters back.</summary>
    public sealed class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInteger(string name, int value)
        {
        }

        public void SetTrigger(string name)
        {
        }
    }

    /// <summary>Plays silently from time (set before Play, as seconds into the clip); isPlaying stays true until the clip's end
    /// in game time (forever when looping).</summary>
    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;
        private float m_StartedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float panStereo { get; set; }

        private float Elapsed => Time.time - m_StartedAt;
        private float Length => clip != null ? clip.length : 0f;

        public bool isPlaying => m_Playing && (loop || Elapsed < Length);

        public float time
        {
            get => !m_Playing ? 0f : loop && Length > 0 ? Elapsed % Length : Math.Min(Elapsed, Length);
            set
            {
                m_StartTime = value;
                m_StartedAt = Time.time - value;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_StartedAt = Time.time - m_StartTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_StartTime = 0;
        }
    }
}
