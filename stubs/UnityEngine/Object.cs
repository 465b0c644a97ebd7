// Stand-in for the Unity engine (UnityEngine), not the engine itself: game objects, components and
// the script lifecycle, so that the game's scripts run without it. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Only a null reference gives false here; in Unity a destroyed object gives false too.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }

        /// <summary>
        /// Rotation is ignored and the original must be a GameObject; Unity applies the rotation
        /// and also clones a component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// The cast lets only GameObjects be destroyed; Unity's Destroy also removes a single
        /// component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.DestroyLater((GameObject)obj, Time.time + t);
        }

        /// <summary>The components of type T on every object active in the scene.</summary>
        public static T[] FindObjectsOfType<T>()
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was)
            {
                Engine.Activate(this, !was);
            }
        }

        /// <summary>The active object with this name, as the engine's lookup finds it.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole; Unity's GameObject.Find also takes a slash-separated path
            // through the hierarchy.
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Enable(component);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Report(Engine.Send(this, methodName, value), methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                received |= Engine.Send(t.gameObject, methodName, value);
            }
            Report(received, methodName, options);
        }

        static void Report(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>A copy with copies of the components and children, made active as the original is.</summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, active = false };
            copy.transform.position = transform.position;
            copy.transform.parent = parent;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                copy.Attach(component.Clone());
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(copy.transform);
            }
            copy.SetActive(active);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            Component copy = (Component)MemberwiseClone();
            if (copy is Behaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Each object keeps its own position, so moving a parent leaves its children in place,
        /// unlike Unity, where children move with it.
        /// </summary>
        public Vector3 position { get; set; }

        /// <summary>
        /// A fixed world right whatever the rotation; in Unity it turns with the transform.
        /// </summary>
        public Vector3 right { get { return Vector3.right; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>The direct child with this name.</summary>
        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
