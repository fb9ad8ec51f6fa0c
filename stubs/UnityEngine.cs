// Stand-in for the Unity engine, the host program that runs the game's scripts and cannot run here.
// It holds only the members that the scripts, the game classes and the example call, doing the
// engine's work: the object tree, Instantiate, Destroy, the lifecycle calls and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0 }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, parent, worldPositionStays);
        /// <summary>
        /// The rotation is ignored here, unlike Unity, which applies it to the new object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, false, position);

        /// <summary>Carried out at the end of the current frame.</summary>
        public static void Destroy(Object obj) => EngineLoop.pendingDestroy.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Object
            => EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null)
        {
            if (original is ScriptableObject)
            {
                Object asset = (Object)original.MemberwiseClone();
                CopyLists(asset);
                asset.name = original.name + "(Clone)";
                // This stub calls only OnEnable on a cloned asset, while Unity calls Awake and
                // then OnEnable.
                EngineLoop.Call(asset, "OnEnable");
                return asset;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree((GameObject)original, map);
            root.name = original.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                CopyLists(component);
                foreach (FieldInfo field in Fields(component.GetType()))
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy))
                        field.SetValue(component, copy);
            }
            if (parent != null)
                root.transform.SetParent(parent, worldPositionStays);
            if (position != null)
                root.transform.position = position.Value;
            EngineLoop.Awaken(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.sizeDelta = source.transform.sizeDelta;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        // Unity copies a serialized list with its owner.
        static void CopyLists(Object owner)
        {
            foreach (FieldInfo field in Fields(owner.GetType()))
                if (field.GetValue(owner) is IList list && field.FieldType.IsGenericType)
                    field.SetValue(owner, Activator.CreateInstance(field.FieldType, list));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a GameObject created this way a plain Transform, not a RectTransform.
            components.Add(new RectTransform { gameObject = this });
            EngineLoop.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            EngineLoop.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            EngineLoop.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null && child.gameObject.activeSelf)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
            => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        /// <summary>
        /// This stub matches only an object's own name. Unity treats a name containing '/' as a
        /// path through the hierarchy, so such a name finds nothing here.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public bool enabled { get; set; } = true;

        /// <summary>Runs at once up to the first yield; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => EngineLoop.Resume(new EngineLoop.Routine { owner = this, steps = routine });
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var asset = new T();
            // Unity's CreateInstance calls Awake before OnEnable, but this stub skips Awake.
            EngineLoop.Call(asset, "OnEnable");
            return asset;
        }
    }

    /// <summary>Every object carries a RectTransform. Positions ignore rotation and scale.</summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector2 sizeDelta { get; set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Attach(newParent);
            if (worldPositionStays)
                position = world;
            EngineLoop.Awaken(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// This stub searches only direct children by exact name, while Unity's Transform.Find also
        /// accepts a '/'-separated path to deeper children.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Renderer : Component
    {
        Color color = Color.white;
        /// <summary>Each renderer has its own material, as Unity's material property gives.</summary>
        public Material material => new Material(this);

        public class Material
        {
            readonly Renderer owner;
            internal Material(Renderer owner) => this.owner = owner;
            public Color color { get => owner.color; set => owner.color = value; }
        }
    }

    public class Canvas : Component { public float scaleFactor = 1f; }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class Animator : Component
    {
        /// <summary>The state last played; the stand-in records it instead of animating.</summary>
        public string playing { get; private set; }
        public void Play(string stateName) => playing = stateName;
    }

    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed step of 0.1 seconds per frame is used here, whereas Unity measures deltaTime for
        /// each frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = 0.1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        /// <summary>Inactive objects included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
            => EngineLoop.objects.SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized => sqrMagnitude > 0 ? this / (float)Math.Sqrt(sqrMagnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            return toTarget.sqrMagnitude <= maxDistanceDelta * maxDistanceDelta ? target : current + toTarget.normalized * maxDistanceDelta;
        }
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color cyan => new Color(0, 1, 1);
        /// <summary>
        /// This stub compares colours exactly, while Unity's Color equality allows a tiny
        /// tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object other) => other is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : Attribute { }

    /// <summary>
    /// The stand-in's frame loop, which the example steps: time, Start, Update, coroutines, then the
    /// pending Destroy calls.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal int frame;
            internal float resumeAt;
        }

        public static IEnumerable<GameObject> Roots() => objects.Where(o => o.transform.parent == null).ToList();

        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = FindAll();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in FindAll().Intersect(behaviours))
                Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.frame < frame && Time.time >= routine.resumeAt)
                    Resume(routine);
            // Only GameObjects are destroyed here. Destroy on a component does nothing in this
            // stub, unlike Unity, which removes that component.
            foreach (Object obj in pendingDestroy.ToList())
                DestroyNow(obj as GameObject);
            pendingDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                Step();
        }

        /// <summary>Clears the scene.</summary>
        public static void Clear()
        {
            foreach (GameObject root in Roots())
                DestroyNow(root);
            routines.Clear();
            pendingDestroy.Clear();
        }

        /// <summary>Calls a parameterless method by name, when the object has one, as Unity does.</summary>
        public static void Call(object target, string method)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            if (info != null)
                Guard(() => info.Invoke(target, null));
        }

        /// <summary>Logs an exception that a script throws, as Unity does, and goes on.</summary>
        public static void Guard(Action callback)
        {
            try { callback(); }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                Debug.LogError(cause.GetType().Name + ": " + cause.Message);
            }
        }

        internal static void Awaken(GameObject root)
        {
            if (!root.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in root.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (Transform child in root.transform)
                Awaken(child.gameObject);
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            bool running = false;
            Guard(() => running = routine.steps.MoveNext());
            if (!running)
                return;
            routine.frame = frame;
            routine.resumeAt = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(routine);
        }

        static List<MonoBehaviour> FindAll()
            => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static void DestroyNow(GameObject gameObject)
        {
            if (gameObject == null)
                return;
            gameObject.transform.Attach(null);
            Forget(gameObject);
        }

        static void Forget(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform)
                Forget(child.gameObject);
            objects.Remove(gameObject);
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
                component.destroyed = true;
        }
    }
}
