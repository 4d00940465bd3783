// Stand-in for the Unity engine (not the real engine): objects, components and the transform
// hierarchy, only as much as the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;

        public string name;
        internal readonly int id = ++lastId;
        internal bool destroyed;

        /// <summary>
        /// False for a missing object and for one that Destroy has removed.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            // Field values are copied once every object of the copy exists, so references inside
            // the hierarchy point at the copy's own objects.
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The components of type T on objects active in the hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return PlayerLoop.Live<T>().ToArray();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroyQueue.Add(obj);
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copy.transform.CopyFrom(source.transform, parent);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Every instance field is copied, private ones included, whereas Unity's
                // Instantiate copies only serialized fields.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    if (value is Object reference && copies.ContainsKey(reference))
                    {
                        value = copies[reference];
                    }
                    field.SetValue(copy, value);
                }
            }
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }

        /// <summary>
        /// A Transform type among the components (RectTransform for UI) becomes the transform.
        /// </summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Type transformType = componentTypes.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t));
            transform = (Transform)AddComponent(transformType ?? typeof(Transform));
            foreach (Type type in componentTypes.Where(t => t != transformType))
            {
                AddComponent(type);
            }
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. Unity's SetActive also sends OnEnable or OnDisable.
            active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            PlayerLoop.components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// The first object active in the hierarchy with this tag, in creation order.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            // A tag no object uses gives null in this stub. Unity instead throws when the tag is
            // not defined at all.
            return PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The player loop finds Start, Update, LateUpdate, OnGUI and the other messages by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>
    /// Positions and scales without rotation: a world position is the parent's position plus the
    /// local position scaled by the parent's world scale.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                return parentTransform == null ? localPosition :
                    parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set
            {
                localPosition = parentTransform == null ? value :
                    Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale);
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Attach(newParent);
            // Only the world position is kept: localScale stays as it was, so the world scale
            // follows the new parent's. Unity's SetParent also adjusts local scale and rotation to
            // keep them.
            position = worldPosition;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        internal virtual void CopyFrom(Transform source, Transform newParent)
        {
            Attach(newParent);
            localPosition = source.localPosition;
            localScale = source.localScale;
            rotation = source.rotation;
        }
    }

    /// <summary>
    /// A UI transform; rect is set by whoever builds the UI, as the editor's layout would.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        /// <summary>
        /// This is a settable field here. In Unity, rect is read-only and computed from the anchors
        /// and the parent.
        /// </summary>
        public Rect rect;

        public Vector2 anchoredPosition
        {
            get { return anchoredPosition3D; }
            set { anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
        }

        internal override void CopyFrom(Transform source, Transform newParent)
        {
            base.CopyFrom(source, newParent);
            RectTransform rectSource = (RectTransform)source;
            anchoredPosition3D = rectSource.anchoredPosition3D;
            offsetMin = rectSource.offsetMin;
            offsetMax = rectSource.offsetMax;
            rect = rectSource.rect;
        }
    }
}
