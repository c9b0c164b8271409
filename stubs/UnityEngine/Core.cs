// Engine stand-in: Object, GameObject, Component, Behaviour, MonoBehaviour, attributes, Debug, Application, Time, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal int id = ++Host.nextId;
        string objName;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) => objName = value;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal Object Shallow() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Host.Instantiate(original, position, rotation);

        // Done at the end of the frame.
        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g != null) Host.Root(g).keep = true;
        }

        // Components (or GameObjects) on active scene objects; the array's element type is the asked type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = type == typeof(GameObject)
                ? Host.SceneObjects(true).Cast<object>().ToList()
                : Host.SceneObjects(true).SelectMany(g => g.comps).Where(type.IsInstanceOfType).Cast<object>().ToList();
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true, prefab, keep;
        /// <summary>
        /// Any string is accepted as a tag here, and so is any string given to
        /// FindGameObjectsWithTag; Unity throws when a tag that is not defined in its tag manager
        /// is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            tr = (Transform)Activator.CreateInstance(tt, true);
            Attach(tr);
            Host.objects.Add(this);
            foreach (Type t in components) if (t != tt) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (tr.par == null || tr.par.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);

        // Active objects only, self included, depth first.
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Host.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!r.type.IsAbstract && GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Refresh(this);
            return c;
        }
        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        // Active scene objects only.
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject r in Host.SceneObjects(true))
                    if (r.tr.par == null && r.name == parts[0])
                    {
                        Transform t = parts.Length > 1 ? r.tr.Find(parts[1]) : r.tr;
                        if (t != null && t.go.activeInHierarchy) return t.go;
                    }
                return null;
            }
            return Host.SceneObjects(true).FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// A tag that no object carries, defined or not, gives an empty array in this stub, unlike
        /// Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.SceneObjects(true).Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public virtual bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (this is MonoBehaviour && go != null) Host.Refresh(go, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Host.FindMethod(GetType(), methodName, -1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = Host.Call(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return Host.StartCoroutine(this, r as IEnumerator, methodName);
        }
        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, methodName);
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogError(object message) => Write("Error: " + message);
        /// <summary>
        /// Messages go to the console and to Host.Logs rather than to a Unity log, and errors are
        /// only prefixed with "Error: ", with no separate log type or stack trace.
        /// </summary>
        static void Write(object message)
        {
            string s = message?.ToString() ?? "Null";
            Host.Logs.Add(s);
            Console.WriteLine(s);
        }
    }

    public static class Application
    {
        // Host.PersistentDataPath (a temp folder by default); made if missing.
        public static string persistentDataPath
        {
            get { string p = Host.PersistentDataPath; Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        /// <summary>
        /// The fullscreen flag is ignored and the new size applies at once, whereas Unity makes a
        /// resolution change only when the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }
}
