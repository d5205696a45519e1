// Stand-in for the Unity engine: time, camera, 2D physics state, rendering and audio state, resources, prefs and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)Engine.time; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
    }

    public static class Debug
    {
        /// <summary>
        /// isDebugBuild is always false here, while Unity gives true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        OSXPlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        // A test may set this to NotReachable.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The platform is fixed to Android whatever machine runs the code, while Unity reports the
        /// platform the player is really running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// The id is a fixed string here, while Unity returns the bundle identifier set for the
        /// build.
        /// </summary>
        public static string identifier { get { return "com.example.game"; } }

        public static void OpenURL(string url)
        {
            // OpenURL only prints the address, while Unity hands it to the system to open.
            Console.WriteLine("open url " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// GetKeyDown is true for as long as the key stays in the set, while Unity's is true only
        /// in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && g.CompareTag("MainCamera") && c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The mapping is always orthographic and ignores the camera's rotation and its
        /// orthographic flag, while Unity also applies rotation and projects in perspective when
        /// orthographic is false.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float unit = pixelHeight * 0.5f / orthographicSize;
            return new Vector3(pixelWidth * 0.5f + (p.x - c.x) * unit, pixelHeight * 0.5f + (p.y - c.y) * unit, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float unit = orthographicSize / (pixelHeight * 0.5f);
            return new Vector3(c.x + (s.x - pixelWidth * 0.5f) * unit, c.y + (s.y - pixelHeight * 0.5f) * unit, c.z + s.z);
        }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    // Physics is not simulated: bodies keep the state that scripts give them.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float angularVelocity;
        public bool isKinematic;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        public readonly Rigidbody2D rigidbody;
        public readonly Collider2D collider;
        public readonly Collider2D otherCollider;
        public readonly ContactPoint2D[] contacts;

        public Collision2D(GameObject other, GameObject self, Vector3 point)
        {
            gameObject = other;
            rigidbody = other.GetComponent<Rigidbody2D>();
            collider = ColliderOf(other);
            otherCollider = ColliderOf(self);
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        public Transform transform { get { return gameObject.transform; } }

        internal static Collider2D ColliderOf(GameObject g)
        {
            return g.GetComponent<Collider2D>() ?? g.GetComponentInChildren<Collider2D>(true);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("particles " + name + " play");
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Emit(int count)
        {
            Console.WriteLine("particles " + name + " emit " + count + " at " + transform.position);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public int priority = 128;
        public bool playOnAwake = true;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("audio " + name + " play " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("audio " + name + " stop");
            }
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip sound, float volumeScale = 1)
        {
            Console.WriteLine("audio " + name + " play one shot " + sound.name);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        // Audio files become clips; a .prefab file lists the component types of an inactive template.
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object found))
            {
                return found;
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (file.EndsWith(".prefab"))
            {
                GameObject holder = new GameObject("[Resources]");
                holder.SetActive(false);
                Object.DontDestroyOnLoad(holder);
                GameObject prefab = new GameObject(name);
                prefab.transform.SetParent(holder.transform, false);
                foreach (string line in File.ReadAllLines(file).Where(l => l.Trim() != ""))
                {
                    prefab.AddComponent(typeof(Engine).Assembly.GetType("UnityEngine." + line.Trim(), true));
                }
                found = prefab;
            }
            else
            {
                found = new AudioClip(name);
            }
            cache[path] = found;
            return found;
        }
    }

    // Kept as key=value lines in a file: PLAYERPREFS names it, else PlayerPrefs.txt beside the program.
    public static class PlayerPrefs
    {
        static string file;
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        internal static void Open(string path)
        {
            file = path ?? Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
            values.Clear();
            if (File.Exists(file))
            {
                foreach (string[] kv in File.ReadAllLines(file).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                {
                    values[kv[0]] = int.Parse(kv[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            if (file == null)
            {
                Open(null);
            }
            return values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            GetInt(key);
            values[key] = value;
            // The whole file is rewritten on every SetInt, while Unity keeps changes in memory
            // until Save is called or the application quits.
            File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}
