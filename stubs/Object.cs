// A stand-in for the engine (UnityEngine): its objects, components and messages, and the frame that
// the host runs. It simulates no physics and draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static void Destroy(Object o)
        {
            // Takes effect at once here; Unity delays destruction until after the current Update
            // loop.
            o.destroyed = true;
            GameObject g = o as GameObject;
            if (g != null)
            {
                g.components.ForEach(c => c.destroyed = true);
                GameObject.all.Remove(g);
            }
        }

        /// <summary>
        /// Given a component, the cast throws here, while Unity keeps that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            ((GameObject)o).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public string tag;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (activeSelf)
            {
                c.Enable();
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool was = activeSelf;
            activeSelf = value;
            // Deactivating calls no OnDisable here, unlike Unity, which calls it on each enabled
            // script.
            if (value && !was)
            {
                components.ToList().ForEach(c => c.Enable());
            }
        }

        public void SendMessage(string method, object value)
        {
            components.ToList().ForEach(c => c.Call(method, value));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(g => g.activeSelf && g.tag == tag);
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        // Messages are found by name, public or not, with or without their one argument.
        internal void Call(string method, object value = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        List<Transform> children = new List<Transform>();
        Transform parent_transform;
        internal float angle;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parent_transform;
            set
            {
                // The local position is kept, so the world position shifts, the old parent keeps
                // the child and null throws; Unity keeps the world position, moves the child and
                // accepts null.
                parent_transform = value;
                value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 up => new Vector3(-(float)Math.Sin(angle * Math.PI / 180), (float)Math.Cos(angle * Math.PI / 180), 0);
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    // The host's part: one call runs a frame, another empties the scene and the services.
    public static class Engine
    {
        const float frame_time = 0.02f;

        // during runs where the physics' messages and the buttons' handlers come: after FixedUpdate,
        // before Update.
        public static void Frame(Action during = null)
        {
            Live<ParticleSystem>().ForEach(p => p.age += frame_time);
            Run("Start");
            Run("FixedUpdate");
            during?.Invoke();
            Run("Update");
            Input.Clear();
        }

        public static void Reset()
        {
            GameObject.all.Clear();
            Application.loaded_level = null;
            Social.refuse_sign_in = false;
            Social.boards.Clear();
        }

        // Start runs once for each script that hasn't started; the others only for those that have.
        static void Run(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b && b.gameObject.activeSelf && b.started != (message == "Start"))
                {
                    b.started = true;
                    b.Call(message);
                }
            }
        }

        static List<T> Live<T>()
        {
            return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();
        }
    }
}
