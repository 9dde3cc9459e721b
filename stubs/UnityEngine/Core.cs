// Stand-in for the Unity engine (not Unity itself): objects, components, behaviours and
// coroutines, with Frames as the one small way for a start or a test to play frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Searches the components of every GameObject, inactive ones included, unlike Unity's
        /// FindObjectOfType, which skips inactive objects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        /// <summary>
        /// Only sets the flag, so no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Awake waits here for Frames.Begin, while Unity calls Awake during AddComponent on an
        /// active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) { Frames.behaviours.Add(behaviour); }
            return component;
        }
    }

    public class Component : Object
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Calls the method of that name on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            // A name that no component has is ignored silently, whereas Unity's SendMessage logs
            // an error by default when nothing receives it.
            foreach (Component component in gameObject.components.ToList())
            {
                Frames.Call(component, methodName);
            }
        }
    }

    public class Transform : Component
    {
        private Transform parent;
        private readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A transform with no parent throws here, while Unity gives its index among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() => parent.children.IndexOf(this);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            Transform keep = parent;
            SetParent(null);
            SetParent(keep);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Coroutines here keep running when their object is deactivated, while Unity stops them.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Frames.Run(routine);
        }

        /// <summary>Starts the coroutine method of that name, so a base class reaches a derived one's.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null));
        }
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal long wake;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Plays the scene: Begin runs every Awake of the behaviours made so far, then every Start;
    /// Play runs fixed steps of Time.deltaTime, each with Update, FixedUpdate and the coroutines due.
    /// </summary>
    public static class Frames
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static long step;

        /// <summary>Forgets the scene that was played, for a new one.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            behaviours.Clear();
            running.Clear();
            step = 0;
            SceneManagement.SceneManager.loadedScene = null;
        }

        public static void Begin()
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }

            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        public static void Play(float seconds)
        {
            for (long last = step + (long)Math.Round(seconds / Time.deltaTime); step < last;)
            {
                step++;
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.gameObject.activeSelf).ToList())
                {
                    Call(behaviour, "Update");
                    // FixedUpdate runs once per step, after Update, while Unity runs it on its own
                    // fixed clock, before Update.
                    Call(behaviour, "FixedUpdate");
                }

                foreach (Coroutine coroutine in running.Where(c => c.wake <= step).ToList())
                {
                    Advance(coroutine);
                }
            }
        }

        internal static void Call(object target, string methodName)
        {
            target.GetType().GetMethod(methodName, Component.Any, Type.EmptyTypes)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static Coroutine Run(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>Runs a coroutine to its next yield: a wait sets when it is due, anything else the next step.</summary>
        private static void Advance(Coroutine coroutine)
        {
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                if (!top.MoveNext())
                {
                    coroutine.stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                }
                else
                {
                    float wait = top.Current is WaitForSeconds w ? w.seconds : 0;
                    coroutine.wake = step + Math.Max(1, (long)Math.Round(wait / Time.deltaTime));
                    return;
                }
            }

            running.Remove(coroutine);
        }
    }
}
