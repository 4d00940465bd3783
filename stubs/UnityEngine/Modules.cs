// Stand-in for the Unity engine (not the real engine): camera, physics, rendering, input, GUI and
// player prefs, with no real renderer or physics behind them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera; a screen pixel is Screen.height / (2 * orthographicSize) of a world
    /// unit on both axes.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                return PlayerLoop.components.OfType<Camera>().FirstOrDefault(c => c.enabled &&
                    c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy);
            }
        }

        private float PixelsPerUnit
        {
            get { return Screen.height / (2 * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x * PixelsPerUnit + Screen.width / 2f,
                offset.y * PixelsPerUnit + Screen.height / 2f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit,
                (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    /// <summary>
    /// A box of the given size, scaled by its object's world scale.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Each frame moves every Rigidbody by its velocity and sends OnCollisionEnter, then
    /// OnCollisionStay, to both sides while two enabled colliders overlap; nothing pushes back.
    /// </summary>
    public static class Physics
    {
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        private static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add(Pair(a, b));
            }
            else
            {
                ignored.Remove(Pair(a, b));
            }
        }

        private static (int, int) Pair(Collider a, Collider b)
        {
            return a.id < b.id ? (a.id, b.id) : (b.id, a.id);
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in PlayerLoop.Live<Rigidbody>())
            {
                // Bodies move by their velocity alone, with no gravity or drag, unlike Unity,
                // where a Rigidbody falls under gravity by default.
                body.transform.position += body.velocity * deltaTime;
            }

            List<Collider> colliders = PlayerLoop.Live<Collider>().Where(c => c.enabled).ToList();
            List<Bounds> bounds = colliders.Select(c => c.bounds).ToList();
            List<bool> moving = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToList();
            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    (int, int) pair = Pair(colliders[i], colliders[j]);
                    if ((!moving[i] && !moving[j]) || ignored.Contains(pair) || !bounds[i].Intersects(bounds[j]))
                    {
                        continue;
                    }
                    touching.Add(pair);
                    string message = contacts.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter";
                    GameObject a = colliders[i].gameObject;
                    GameObject b = colliders[j].gameObject;
                    PlayerLoop.Send(a, message, new Collision { gameObject = b });
                    PlayerLoop.Send(b, message, new Collision { gameObject = a });
                }
            }
            // Pairs that stop overlapping are dropped here with no message, while Unity sends
            // OnCollisionExit when a contact ends.
            contacts = touching;
        }
    }

    /// <summary>
    /// isVisible is true while the object is inside the main camera's view.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;

        public bool isVisible
        {
            get
            {
                Camera camera = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || camera == null)
                {
                    return false;
                }
                // Only the object's own position is tested against the main camera's view, while
                // Unity counts a renderer as visible when any part of its bounds is in view of any
                // camera.
                Vector3 point = camera.WorldToScreenPoint(transform.position);
                return point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public float startWidth;
        public float endWidth;
        public Color startColor;
        public Color endColor;
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] points)
        {
            positions = (Vector3[])points.Clone();
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    /// <summary>
    /// Holds its controller; playing states does nothing.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
        }

        public void SetInteger(string name, int value)
        {
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Font : Object
    {
    }

    /// <summary>
    /// One finger or mouse button, set by the host.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool held { get; set; }

        public static bool GetMouseButton(int button)
        {
            // The button number is ignored, so every button reads the one held flag, unlike Unity,
            // which tracks each mouse button separately.
            return held;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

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

    /// <summary>
    /// A label prints one line "GUI: text" whenever its text changes.
    /// </summary>
    public static class GUI
    {
        private static string lastLabel;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (text != lastLabel)
            {
                Console.WriteLine("GUI: " + text);
                lastLabel = text;
            }
        }
    }

    /// <summary>
    /// Kept in a small file in the current folder, so a later launch sees what an earlier one saved.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FILE = "playerprefs.json";
        private static readonly Dictionary<string, string> values = File.Exists(FILE) ?
            JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FILE)) :
            new Dictionary<string, string>();

        public static int GetInt(string key)
        {
            return values.ContainsKey(key) ? int.Parse(values[key]) : 0;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Every set writes the file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllText(FILE, JsonSerializer.Serialize(values));
        }

        public static void DeleteAll()
        {
            values.Clear();
            File.Delete(FILE);
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// The empty body does nothing here, unlike Unity, which recomputes canvas layouts when
        /// this is called.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
