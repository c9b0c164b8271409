// Engine stand-in: the Host that builds scenes in code and runs frames, and the engine's object lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal interface IEngineTick { void EngineTick(float deltaTime); }

    public static class Host
    {
        internal static int nextId, frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene = "", pendingLoad;
        internal static readonly List<SceneLoadOperation> loads = new List<SceneLoadOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static int building;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Action> queuedInput = new List<Action>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static bool endOfFrame;
        static string dataPath;

        /// <summary>Every line written by Debug.Log/LogError/..., and every exception a script threw (also logged).</summary>
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Application.persistentDataPath (default: a folder under the temp folder).</summary>
        public static string PersistentDataPath
        {
            get => dataPath ?? Path.Combine(Path.GetTempPath(), "engine-standin-persistent");
            set => dataPath = value;
        }

        // ---- Host API ----

        /// <summary>Registers a scene: SceneManager.LoadScene(name) runs the builder as Build does.</summary>
        public static void Scene(string name, Action builder) => scenes[name] = builder;

        /// <summary>Runs a builder now; objects made in it get Awake/OnEnable only after it returns.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally
            {
                if (--building == 0)
                {
                    var list = deferred.ToList();
                    deferred.Clear();
                    foreach (GameObject g in list) if (!g.destroyed) Refresh(g);
                }
            }
        }

        /// <summary>A GameObject outside every scene (it and its children): never found, updated or woken; only copied by Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Registers an asset for Resources.Load(path).</summary>
        public static void Resource(string path, Object asset) => Resources.Register(path, asset);

        // Input queued for the next frame; a down/up/touch/key is seen during that frame only.
        public static void MouseDown(Vector3 position, int button = 0) =>
            queuedInput.Add(() => { Input.mousePosition = position; Input.down[button] = true; });
        public static void MouseUp(Vector3 position, int button = 0) =>
            queuedInput.Add(() => { Input.mousePosition = position; Input.up[button] = true; });
        public static void MouseMove(Vector3 position) => queuedInput.Add(() => Input.mousePosition = position);
        /// <summary>One touch for the next frame (call again for more fingers); also moves Input.mousePosition there, and the first finger presses or releases the mouse button.</summary>
        public static void Touch(TouchPhase phase, Vector2 position) => queuedInput.Add(() =>
        {
            // fingerId is the touch's index among this frame's queued touches, so it follows the
            // order of Host.Touch calls. Unity keeps one fingerId for a finger from Began until it
            // ends.
            Input.touches.Add(new UnityEngine.Touch { fingerId = Input.touches.Count, phase = phase, position = position });
            Input.mousePosition = position;
            // The first finger also acts as the left mouse button, as on a handheld.
            if (Input.touches.Count == 1 && phase == TouchPhase.Began) Input.down[0] = true;
            if (Input.touches.Count == 1 && (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)) Input.up[0] = true;
        });
        public static void Gyro(Quaternion attitude) => queuedInput.Add(() => Input.gyro.attitude = attitude);
        public static void Key(KeyCode key) => queuedInput.Add(() => Input.keys.Add(key));

        /// <summary>One frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Input.NewFrame();
            foreach (Action a in queuedInput.ToList()) a();
            queuedInput.Clear();

            foreach (MonoBehaviour mb in LiveBehaviours())
                if (Live(mb) && mb.en && !mb.started)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                }
            // Update is the only per-frame message sent here. Unity also sends FixedUpdate and
            // LateUpdate, which no step of this frame calls.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (Live(mb) && mb.en && mb.started) Send(mb, "Update");
            RunCoroutines();
            foreach (var inv in invokes.ToList())
            {
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                if (Time.now + 1e-5 < inv.due) continue;
                invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.mb.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.mb, m, null);
            }
            foreach (GameObject g in SceneObjects(true))
                foreach (Component c in g.comps.ToList())
                    if (c is IEngineTick t && !(c is Behaviour b && !b.enabled) && !c.destroyed) Guard(() => t.EngineTick(deltaTime));
            // Progress follows a fixed ramp here (0.3, then 0.6, then 0.9 over three frames)
            // rather than actual loading work as in Unity. The scene activates at the end of the
            // first frame where steps have reached 3 and allowSceneActivation is set.
            foreach (SceneLoadOperation op in loads)
                if (op.steps < 3) { op.steps++; op.prog = op.steps >= 3 ? 0.9f : 0.3f * op.steps; }
            Triggers();
            PartsState.BeginFrame();
            // OnGUI is sent once per frame here. Unity may call it several times in one frame,
            // once per GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (Live(mb) && mb.en && mb.started) Send(mb, "OnGUI");
            endOfFrame = true;
            RunCoroutines();
            endOfFrame = false;
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadNow(name);
            }
            else
            {
                SceneLoadOperation op = loads.FirstOrDefault(l => l.steps >= 3 && l.allowSceneActivation);
                if (op != null)
                {
                    loads.Remove(op);
                    LoadNow(op.scene);
                    op.prog = 1f;
                    op.done = true;
                }
            }
        }

        /// <summary>Clears every object, scene, registration, queued input, Time, Screen, logs and the parts' state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            deferred.Clear();
            building = 0;
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            queuedInput.Clear();
            overlaps.Clear();
            loads.Clear();
            activeScene = "";
            pendingLoad = null;
            frame = 0;
            endOfFrame = false;
            dataPath = null;
            Logs.Clear();
            Errors.Clear();
            Time.now = 0;
            Time.deltaTime = 0;
            Screen.SetResolution(1024, 768, true);
            Input.Reset();
            SceneManager.Clear();
            PartsState.Reset();
        }

        // ---- object queries ----

        internal static GameObject Root(GameObject g)
        {
            while (g.tr.par != null) g = g.tr.par.go;
            return g;
        }
        internal static bool InScene(GameObject g) => !g.destroyed && !Root(g).prefab;

        // Live scene objects in creation order (a snapshot).
        internal static List<GameObject> SceneObjects(bool activeOnly) =>
            objects.Where(g => InScene(g) && (!activeOnly || g.activeInHierarchy)).ToList();

        internal static List<GameObject> Subtree(GameObject g)
        {
            // Depth first, as the engine searches children.
            var list = new List<GameObject>();
            void Walk(GameObject x) { list.Add(x); foreach (Transform k in x.tr.kids) Walk(k.go); }
            Walk(g);
            return list;
        }

        static List<MonoBehaviour> LiveBehaviours() => SceneObjects(true).SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.go != null && mb.go.activeInHierarchy && InScene(mb.go);

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived method of that name (any access) with the given parameter count (-1: any).
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters));
            return methods[(type, name, parameters)] = found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return null;
        }

        static object Send(MonoBehaviour mb, string message, Collider other = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, other == null ? 0 : 1);
            return m == null ? null : Call(mb, m, other == null ? null : new object[] { other });
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        // ---- lifecycle ----

        // Brings the MonoBehaviours of g (and its children) to their state: Awake once and OnEnable when
        // active in a scene and enabled, OnDisable when no longer; deactivation stops their coroutines.
        internal static void Refresh(GameObject g, bool subtree = true)
        {
            // Inside Host.Build, waking waits until the builder returns, so an Instantiate made
            // there returns a copy that has not yet had Awake or OnEnable. Unity's Instantiate
            // calls both before it returns for an active copy.
            if (building > 0)
            {
                if (!deferred.Contains(g)) deferred.Add(g);
                return;
            }
            foreach (GameObject o in subtree ? Subtree(g) : new List<GameObject> { g })
                foreach (MonoBehaviour mb in o.comps.OfType<MonoBehaviour>().ToList())
                {
                    if (Live(mb))
                    {
                        if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                        if (mb.en && !mb.live && Live(mb)) { mb.live = true; Send(mb, "OnEnable"); }
                        else if (!mb.en && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    }
                    else
                    {
                        if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                        if (!o.activeInHierarchy) StopCoroutines(mb, null);
                    }
                }
        }

        internal static void Destroy(Object o)
        {
            if (!(o is null) && !o.destroyed && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // A Transform passes neither branch below and is quietly left alone. Unity logs an
            // error when asked to destroy a Transform.
            if (o is GameObject g)
            {
                List<GameObject> all = Subtree(g);
                var mbs = all.SelectMany(x => x.comps).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour mb in mbs) if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                foreach (MonoBehaviour mb in mbs) if (mb.awoken) Send(mb, "OnDestroy");
                g.tr.par?.kids.Remove(g.tr);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) c.destroyed = true;
                    objects.Remove(x);
                }
                foreach (MonoBehaviour mb in mbs) StopCoroutines(mb, null);
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                }
                c.go?.comps.Remove(c);
                c.destroyed = true;
            }
            else if (!(o is Transform)) o.destroyed = true;
        }

        // ---- Instantiate: a reflection copy of the hierarchy with references inside it remapped ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                Object copy = original.Shallow();
                map[original] = copy;
                Fix(copy, map);
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<GameObject> all = Subtree(src);
            foreach (GameObject g in all)
            {
                map[g] = g.Shallow();
                foreach (Component c in g.comps) map[c] = c.Shallow();
            }
            foreach (object copy in map.Values.ToList()) Fix(copy, map);
            foreach (object copy in map.Values)
            {
                ((Object)copy).id = ++nextId;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = mb.live = false;
            }
            var root = (GameObject)map[src];
            root.tr.par = null;
            root.prefab = root.keep = false;
            root.name = src.name + "(Clone)";
            root.tr.lp = position ?? src.tr.position;
            root.tr.lr = rotation ?? src.tr.rotation;
            foreach (GameObject g in all) objects.Add((GameObject)map[g]);
            Refresh(root);
            return (Object)map[original];
        }

        /// <summary>
        /// Every instance reference field of the copy is remapped, private ones included, and
        /// lists, dictionaries and arrays get new containers. Unity's Instantiate carries over only
        /// serialized fields and does not copy dictionaries.
        /// </summary>
        static void Fix(object obj, Dictionary<object, object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType) continue;
                    object v = f.GetValue(obj), nv = Remap(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object r)) return r;
            if (v is Object) return v;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) l.Add(Remap(x, map));
                return l;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var d = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)v) d[Remap(e.Key, map)] = Remap(e.Value, map);
                return d;
            }
            return v;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!Live(mb))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, name = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, mb) && (name == null || co.name == name)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                // A coroutine waiting on this one resumes at once.
                if (!endOfFrame)
                    foreach (Coroutine waiter in coroutines.ToList())
                        if (!waiter.done && ReferenceEquals(waiter.wait, co) && waiter.waitFrame < frame && Live(waiter.owner)) Step(waiter);
                return;
            }
            object w = co.routine.Current;
            co.waitFrame = frame;
            co.waitInEndOfFrame = endOfFrame;
            if (w is WaitForSeconds s) co.resumeAt = Time.now + s.seconds;
            if (w is IEnumerator nested) w = StartCoroutine(co.owner, nested, null);
            co.wait = w;
        }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && (co.waitFrame < frame || !co.waitInEndOfFrame);
            if (endOfFrame || co.waitFrame >= frame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.now + 1e-5 >= co.resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!Live(co.owner)) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time) => invokes.Add((mb, method, Time.now + time));

        // ---- triggers ----

        static void Triggers()
        {
            // Any two enabled colliders on different objects count as touching when their world
            // boxes overlap, checked once a frame after Update. Unity needs an isTrigger collider
            // and a Rigidbody on one side, runs this in the physics step, and also sends
            // OnTriggerStay, which is never sent here.
            var cols = SceneObjects(true).SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToList();
            var min = new Vector3[cols.Count];
            var max = new Vector3[cols.Count];
            for (int i = 0; i < cols.Count; i++) cols[i].WorldBox(out min[i], out max[i]);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (!ReferenceEquals(cols[i].go, cols[j].go)
                        && min[i].x < max[j].x && min[j].x < max[i].x
                        && min[i].y < max[j].y && min[j].y < max[i].y
                        && min[i].z < max[j].z && min[j].z < max[i].z)
                        now.Add(cols[i].id < cols[j].id ? (cols[i], cols[j]) : (cols[j], cols[i]));
            var entered = now.Where(p => !overlaps.Contains(p)).ToList();
            var exited = overlaps.Where(p => !now.Contains(p)).ToList();
            overlaps = now;
            foreach (var (a, b) in exited) { Trigger(a, b, "OnTriggerExit"); Trigger(b, a, "OnTriggerExit"); }
            foreach (var (a, b) in entered) { Trigger(a, b, "OnTriggerEnter"); Trigger(b, a, "OnTriggerEnter"); }
        }

        // Sent to every MonoBehaviour of the object (disabled ones too), not to destroyed objects.
        static void Trigger(Collider self, Collider other, string message)
        {
            if (self.destroyed || self.go.destroyed || other.destroyed) return;
            foreach (MonoBehaviour mb in self.go.comps.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Send(mb, message, other);
        }

        // ---- scenes ----

        internal static bool HasScene(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        // Destroys the scene's objects (not DontDestroyOnLoad ones), builds the scene, fires sceneLoaded.
        static void LoadNow(string name)
        {
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.tr.par == null && !g.prefab && !g.keep) DestroyNow(g);
            overlaps.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            activeScene = name;
            Build(scenes[name]);
            SceneManager.Loaded(name);
        }
    }
}
