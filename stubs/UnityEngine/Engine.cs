// Stand-in for the Unity engine's player loop, not the engine itself: the start calls Frame once a
// frame and Unload to drop the scene. Scripts' private lifecycle methods are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();

        /// <summary>
        /// One frame: Start for new behaviours, OnMouseDown for what the pointer pressed, Update,
        /// then the coroutines, those waiting for the end of the frame last.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (Behaviour b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            RaycastHit hit;
            if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            foreach (Behaviour b in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
            {
                Call(b, "Update");
            }
            Resume(false);
            Resume(true);
            foreach (GameObject gone in doomed.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
            {
                doomed.Remove(gone);
                Remove(gone);
            }
            Input.EndFrame();
        }

        /// <summary>Deactivates every object, so that OnDisable runs, then drops the scene.</summary>
        public static void Unload()
        {
            foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
            {
                root.SetActive(false);
            }
            Objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            Input.SetTouch(null, Vector3.zero);
            Input.SetMouse(Vector3.zero, false);
            Input.EndFrame();
        }

        static List<Behaviour> Behaviours()
        {
            return Objects.ToList().SelectMany(o => o.components.OfType<Behaviour>()).ToList();
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (on)
                {
                    Enable(b);
                }
                else
                {
                    if (b.enabled)
                    {
                        Call(b, "OnDisable");
                    }
                    StopCoroutines(b);
                }
            }
            foreach (Transform child in go.transform.children.ToList().Where(c => c.gameObject.activeSelf))
            {
                Activate(child.gameObject, on);
            }
        }

        internal static void Enable(Component component)
        {
            Behaviour b = component as Behaviour;
            if (b == null)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void Call(Behaviour b, string name)
        {
            // Only parameterless methods are found and the return value is dropped. A Start
            // declared as IEnumerator, which Unity runs as a coroutine, never runs its body here.
            MethodInfo method = b.GetType().GetMethod(name, Methods, null, Type.EmptyTypes, null);
            if (method != null)
            {
                Run(b, method, null);
            }
        }

        /// <summary>Calls the method of that name on each behaviour, with the value where it takes one.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                MethodInfo[] found = b.GetType().GetMethods(Methods).Where(m => m.Name == name).ToArray();
                MethodInfo withValue = found.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                MethodInfo without = found.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (withValue != null || without != null)
                {
                    Run(b, withValue ?? without, withValue != null ? new[] { value } : null);
                    received = true;
                }
            }
            return received;
        }

        // A script's exception is logged and the frame goes on, as in the engine.
        static void Run(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w)
            {
                c.resumeAt = Time.time + w.seconds;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList().Where(c => !c.done && Ready(c, endOfFrame)))
            {
                Step(c);
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame || endOfFrame)
            {
                return c.wait is WaitForEndOfFrame && endOfFrame;
            }
            if (c.wait is WaitForSeconds)
            {
                return Time.time >= c.resumeAt;
            }
            if (c.wait is Coroutine inner)
            {
                return inner.done;
            }
            return c.frame < Time.frameCount;
        }

        internal static void DestroyLater(GameObject go, float at)
        {
            doomed[go] = at;
        }

        /// <summary>
        /// Unlike Unity's Destroy, this sends no OnDestroy. The object is deactivated, so its
        /// enabled behaviours get OnDisable, and then it and its children leave Objects.
        /// </summary>
        static void Remove(GameObject go)
        {
            go.SetActive(false);
            go.transform.parent = null;
            foreach (Transform child in go.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            Objects.Remove(go);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, where deltaTime is the measured length of the previous
        /// frame. Time.time grows by exactly this amount each Frame.
        /// </summary>
        public static float deltaTime { get; } = 1f / 60;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
