// Stand-in for Unity's devices and plain services: time, saved preferences, the application,
// keys, camera, light, sound, render settings, gizmos, the log and the inspector attributes.
// Nothing is shown or heard; the host reads and sets what a device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value)
        {
            s_Ints[key] = value;
        }
        public static bool HasKey(string key)
        {
            return s_Ints.ContainsKey(key);
        }
        /// <summary>
        /// Save writes nothing in this stub, unlike Unity, which writes the preferences to disk.
        /// The values live only in memory until DeleteAll, and only integers can be kept.
        /// </summary>
        public static void Save()
        {
        }
        public static void DeleteAll()
        {
            s_Ints.Clear();
        }
    }

    public enum RuntimePlatform
    {
        LinuxEditor,
        Android,
        IPhonePlayer,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Host side: every address that OpenURL was asked to open.
        public static List<string> openedURLs = new List<string>();

        /// <summary>
        /// Opens nothing. The address is only printed and recorded, where Unity would hand it to
        /// the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            openedURLs.Add(url);
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
    }

    public static class Input
    {
        internal static Dictionary<KeyCode, int> s_Released = new Dictionary<KeyCode, int>();

        // Host side: the key is let go, so GetKeyUp answers true for the next frame.
        public static void ReleaseKey(KeyCode key)
        {
            s_Released[key] = Time.frameCount + 1;
        }
        public static bool GetKeyUp(KeyCode key)
        {
            return s_Released.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }
    }

    public struct Drawing
    {
        public string shape;
        public Vector3 from, to;
        public float radius;
        public Color color;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        // Host side: what was drawn since the list was last cleared.
        public static List<Drawing> drawn = new List<Drawing>();

        public static void DrawSphere(Vector3 center, float radius)
        {
            drawn.Add(new Drawing { shape = "Sphere", from = center, radius = radius, color = color });
        }
        public static void DrawLine(Vector3 from, Vector3 to)
        {
            drawn.Add(new Drawing { shape = "Line", from = from, to = to, color = color });
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
        public static void LogException(Exception exception)
        {
            EngineLoop.errors.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.Objects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && cam != null && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
    }

    public class Material : Object
    {
    }

    // A blank placeholder for the game's art.
    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when a clip that does
        /// not loop ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientSkyColor;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
    public class HideInInspector : Attribute
    {
    }
    public class SerializeField : Attribute
    {
    }
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
