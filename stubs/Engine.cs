// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy and
// the frame loop that calls the game's scripts. EngineLoop is the stand-in's own: no engine runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        static readonly List<Object> toDestroy = new List<Object>();
        public virtual string name { get; set; }

        // Like the engine's objects, a destroyed object counts as null.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !(a ?? b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // Copies the object (or the object of a component) with its children and components.
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.Copy(null);
            copy.name = source.name + "(Clone)";
            return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => toDestroy.Add(obj);

        internal static void DestroyPending()
        {
            foreach (Object obj in toDestroy)
            {
                if (obj is GameObject go)
                {
                    go.transform.SetParent(null, false);
                    foreach (GameObject g in go.Tree().ToList())
                    {
                        g.destroyed = true;
                        g.components.ForEach(c => c.destroyed = true);
                        GameObject.all.Remove(g);
                    }
                }
                // A destroyed component stays in its object's list here and keeps receiving update
                // messages. Unity removes it.
                obj.destroyed = true;
            }
            toDestroy.Clear();
        }

        public static Object FindObjectOfType(Type type) =>
            GameObject.Active<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the types passed in, only RectTransform has any effect here, and it only picks
            // the transform's type. Unity adds every listed component.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            all.Add(this);
        }

        // The components of type T on the scene's active objects.
        internal static List<T> Active<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here and no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // The new behaviour's Awake waits for the next EngineLoop frame here. Unity runs it
            // within AddComponent when the object is active.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        // Sends a message to the enabled behaviours of this object, if it is active.
        internal void Send(string message, object arg)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && activeInHierarchy) b.Call(message, arg);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.CopyFor(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            copy.transform.parentTransform = parent;
            copy.transform.children = transform.children.Select(c => c.gameObject.Copy(copy.transform).transform).ToList();
            all.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() =>
            transform.GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.GetComponentInParent<T>());

        public T[] GetComponentsInChildren<T>() =>
            gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal Component CopyFor(GameObject go)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            // The copy's Awake and Start run on the next EngineLoop frame. Unity runs Awake within
            // Instantiate.
            if (copy is MonoBehaviour b) b.awoken = b.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Runs the coroutine to its first yield now; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Next()) Coroutine.running.Add(coroutine);
            return coroutine;
        }

        // Calls a method of this name, private ones too, as the engine's messages do.
        internal void Call(string message, object arg = null)
        {
            if (!methods.TryGetValue((GetType(), message), out MethodInfo method))
                methods[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
        }
    }

    public class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float resumeAt;
        int frame;

        internal bool Next()
        {
            if (!routine.MoveNext()) return false;
            frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds waits one frame, so yielding another
            // coroutine here does not wait for it to end, as it would in Unity.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        // A coroutine stops for good once its object is inactive or destroyed.
        internal static void ResumeAll()
        {
            foreach (Coroutine c in running.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) running.Remove(c);
                else if (c.frame < Time.frameCount && Time.time >= c.resumeAt && !c.Next()) running.Remove(c);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        internal Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        internal Vector3 InverseTransformPoint(Vector3 point) =>
            Vector3.Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = worldPosition;
            rotation = worldRotation;
            localScale = newParent == null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
        }

        // Finds a child by path, such as "a/b"; inactive children count too.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                if ((found = found.children.Find(c => c.name == part)) == null) return null;
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Each EngineLoop frame is exactly one fixed step with one FixedUpdate, so deltaTime
        /// equals fixedDeltaTime. Unity's frames vary in length and may hold none or several
        /// FixedUpdates.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        /// <summary>
        /// This is fixed at 0.02 and read-only here. In Unity 0.02 is only the default and can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    // The stand-in's own calls, in place of the engine running the scene.
    public static class EngineLoop
    {
        // Runs the frames that fill this many seconds of game time.
        public static void Run(float seconds)
        {
            for (int n = (int)MathF.Round(seconds / Time.fixedDeltaTime); n > 0; n--)
            {
                Time.frameCount++;
                Time.time = Time.frameCount * Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
                foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started))
                {
                    b.started = true;
                    b.Call("Start");
                }
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Broadcast("Update");
                Coroutine.ResumeAll();
                Broadcast("LateUpdate");
                Object.DestroyPending();
            }
        }

        // Empties the scene, time, coroutines and saved prefs.
        public static void Clear()
        {
            GameObject.all.ForEach(Object.Destroy);
            Object.DestroyPending();
            Coroutine.running.Clear();
            Physics.touching.Clear();
            PlayerPrefs.ints.Clear();
            Time.frameCount = 0;
            Time.time = 0;
        }

        static List<MonoBehaviour> Behaviours() => GameObject.Active<MonoBehaviour>();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call(message);
        }
    }
}
