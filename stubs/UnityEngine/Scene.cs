// Stand-in for the Unity engine (not Unity itself): objects, components and transforms, and the
// frame loop that a Unity player runs over them (Host, the host's part).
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
        bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // The array's element type is the asked type, so callers may cast it to T[].
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Host.scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Object[] result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Host.Resume(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time, deltaTime;
        public static int frameCount;
    }

    /// <summary>
    /// The host's part: the scene's objects and a frame loop in Unity's order. The private message
    /// methods Start, Update and LateUpdate are found by name, as Unity does.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(IEnumerator routine, int frame, float time)> waiting = new List<(IEnumerator, int, float)>();

        /// <summary>Empties the scene, the waiting coroutines, the clock and the input.</summary>
        public static void Clear()
        {
            scene.Clear();
            waiting.Clear();
            Time.time = Time.deltaTime = Time.frameCount = 0;
            Input.Release();
        }

        /// <summary>
        /// One frame of 1/60 s: the clock advances, new enabled behaviours Start, the UI events run, then
        /// Update, the coroutines that are due, and LateUpdate.
        /// </summary>
        public static void Frame(Action events = null)
        {
            Time.frameCount++;
            Time.deltaTime = 1 / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            events?.Invoke();
            foreach (MonoBehaviour b in Behaviours()) Send(b, "Update");
            var due = waiting.Where(w => w.frame < Time.frameCount && w.time <= Time.time).ToList();
            waiting.RemoveAll(due.Contains);
            foreach (var w in due) Resume(w.routine);
            foreach (MonoBehaviour b in Behaviours()) Send(b, "LateUpdate");
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, Time.frameCount, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (b && b.enabled && b.started && method != null)
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>Local values are kept when the parent changes.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;

        // Turns forward toward the target, keeping the world's up.
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            rotation = Quaternion.Euler(new Vector3(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg,
                (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    /// <summary>A rect centred on its position, sizeDelta across before its localScale.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition => new Vector2(localPosition.x, localPosition.y);

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] corners)
        {
            float w = sizeDelta.x / 2 * localScale.x, h = sizeDelta.y / 2 * localScale.y;
            for (int i = 0; i < 4; i++)
                corners[i] = position + rotation * new Vector3(i < 2 ? -w : w, i == 1 || i == 2 ? h : -h, 0);
        }
    }
}
