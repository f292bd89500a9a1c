// Stand-in for the Unity engine, not Unity's code: objects, components and behaviours. Positions
// are world positions; a parent only passes on its active state and its scale to its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        public string name;
        internal bool destroyed;

        public int GetInstanceID()
        {
            return id;
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return id;
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        /// <summary>
        /// Copies a prefab with its components and their field values; references among the
        /// prefab's own components point at the copy's.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original is handled here: a component original leaves source null
            // and fails on the next line, while Unity copies the component's object and returns
            // the copy's component. Unlike Unity, children are not copied.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            copy.components.Clear();
            Dictionary<Object, Object> map = new Dictionary<Object, Object> { { source, copy } };
            foreach (Component c in source.components)
            {
                Component d = (Component)c.MemberwiseClone();
                d.id = ++lastId;
                d.awake = false;
                if (d is MonoBehaviour b)
                    b.started = false;
                map[c] = d;
                copy.components.Add(d);
            }
            foreach (Component d in copy.components)
                for (Type t = d.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(d) is Object v && map.TryGetValue(v, out Object w))
                            f.SetValue(d, w);
            copy.transform = (Transform)map[source.transform];
            // The rotation argument is ignored here; Unity applies it to the copy.
            copy.transform.position = position;
            copy.Wake();
            return copy as T;
        }

        /// <summary>
        /// Acts at the end of the frame, or of the frame in which the delay runs out.
        /// </summary>
        public static void Destroy(Object obj, float t = 0.0f)
        {
            EngineHost.Destroy(obj, t);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.Live<T>();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                EngineHost.WakeAll();
        }

        /// <summary>
        /// Adding a Transform kind (RectTransform) replaces the object's transform, as in Unity.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform t && transform != null)
            {
                t.position = transform.position;
                t.parent = transform.parent;
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            EngineHost.Send(this, methodName);
        }

        /// <summary>
        /// Awake for each component not yet awake, once the object is active in a running scene.
        /// </summary>
        internal void Wake()
        {
            if (EngineHost.building || !activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
            {
                if (!c.awake)
                {
                    c.awake = true;
                    if (c is MonoBehaviour b)
                        EngineHost.Call(b, "Awake");
                }
            }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Component c in components)
            {
                if (c.awake && c is MonoBehaviour b)
                    EngineHost.Call(b, "OnDestroy");
                c.destroyed = true;
            }
            EngineHost.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable, which Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            EngineHost.Schedule(this, time, true, () => EngineHost.Call(this, methodName));
        }

        public void CancelInvoke()
        {
            EngineHost.CancelInvokes(this);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Transform parent;
    }

    public class RectTransform : Transform
    {
    }
}
