// Stand-in for the Unity engine (UnityEngine): the host's side of the engine stand-in: the world, the frame loop, scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Registrations (kept across worlds).
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        // The world.
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<LoadRequest> loads = new List<LoadRequest>();
        static HashSet<ColliderPair> touching = new HashSet<ColliderPair>();
        static List<GameObject> createdWhileSuspended = new List<GameObject>();
        static int suspended;
        static bool loading;
        static GameObject hovered;
        static double time, fixedTime;
        static long invokeCount;

        internal static event Action Reset;
        internal static event Action Tick;
        public static event Action<string> SceneLoaded;

        static float FrameTime = 0.02f; // one fixed step a frame, so a key read in FixedUpdate is never missed
        public static bool QuitRequested;
        public static bool DebugBuild;
        internal static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static string StreamingAssetsFolder = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "TriPeaks");

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public long order;
        }

        class LoadRequest
        {
            public string name;
            public bool additive;
            public AsyncOperation operation;
        }

        struct ColliderPair
        {
            public BoxCollider a, b;
        }

        // ---- host API ----

        // Every object goes (without OnDisable/OnDestroy: the old world's code doesn't run in the new one).
        public static void NewWorld()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) MarkDestroyed(go);
            foreach (GameObject t in templates.Values) MarkDestroyed(t);
            templates.Clear();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loads.Clear();
            touching.Clear();
            createdWhileSuspended = new List<GameObject>();
            suspended = 0;
            loading = false;
            hovered = null;
            time = 0;
            fixedTime = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.fixedDeltaTime = 0.02f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Input.Clear();
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
            QuitRequested = false;
            if (Reset != null) Reset();
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = build;
            templates.Remove(path);
        }

        // Loads the scene now (its objects wake), then any loads asked while it woke.
        public static void LoadScene(string name)
        {
            LoadNow(name, false);
            ProcessLoads();
        }

        public static void Frame()
        {
            // The frame step is a fixed FrameTime scaled by timeScale, not real elapsed time as in
            // Unity. At timeScale 0.5 each frame adds 0.01 s, so the fixed loop below runs
            // FixedUpdate only on every second frame (time 0.02, 0.04, ...).
            float dt = FrameTime * Time.timeScale;
            Time.frameCount++;
            time += dt;
            Time.time = (float)time;
            Time.deltaTime = dt;

            RunStarts();
            while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.time = (float)fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunStarts();
                Broadcast("FixedUpdate");
                Triggers();
            }
            Time.time = (float)time;
            Time.deltaTime = dt;

            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            if (Tick != null)
            {
                foreach (Action a in Tick.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Debug.LogError(e); }
                }
            }
            RunStarts();
            Broadcast("LateUpdate");
            // OnGUI runs once a frame here, while Unity calls it at least twice a frame (layout
            // and repaint) and once more for each input event.
            Broadcast("OnGUI");
            RunDestroys();
            Input.EndFrame();
            ProcessLoads();
        }

        // Frames for that many seconds (of game time at time scale 1).
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void SetMousePosition(Vector3 screenPos) { Input.mousePosition = screenPos; }
        public static void MouseDown(int button) { Input.Press(button); }
        public static void MouseUp(int button) { Input.Release(button); }
        public static void KeyDown(KeyCode key) { Input.PressKey(key); }
        public static void TypeText(string s) { Input.inputString = s ?? ""; }

        // OnApplicationFocus(focus) to every live behaviour, as when the window loses or gets focus.
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed) CallMessage(mb, "OnApplicationFocus", focus);
        }

        // OnMouseExit to the previously hovered object, OnMouseEnter to go.
        public static void Hover(GameObject go)
        {
            if (hovered != null && hovered != go) SendToAll(hovered, "OnMouseExit", null);
            GameObject before = hovered;
            hovered = go;
            if (go != null && before != go) SendToAll(go, "OnMouseEnter", null);
        }

        // Names from a root joined by '/', or a name only one active object has.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            GameObject found = Named(Roots, parts[0]);
            for (int i = 1; found != null && i < parts.Length; i++)
                found = Named(found.transform.Cast<Transform>().Select(t => t.gameObject), parts[i]);
            if (found != null) return found;
            GameObject only = null;
            foreach (GameObject go in objects)
            {
                if (go.destroyed || go.name != path || !go.activeInHierarchy) continue;
                // When two active objects carry the bare name, this search gives null, where
                // Unity's GameObject.Find would still return one of them.
                if (only != null) return null;
                only = go;
            }
            return only;
        }

        // The object of that name among these: an active one first, the front-most (lowest z) of several, as a click would hit.
        static GameObject Named(IEnumerable<GameObject> among, string name)
        {
            GameObject first = null, front = null;
            foreach (GameObject go in among)
            {
                if (go.name != name) continue;
                if (first == null) first = go;
                if (go.activeInHierarchy && (front == null || go.transform.position.z < front.transform.position.z)) front = go;
            }
            // When no object of the name is active, the first inactive one is returned. Unity's
            // GameObject.Find never does this, since it finds only active objects.
            return front ?? first;
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(go => !go.destroyed && go.transform.parent == null).ToArray(); }
        }

        // ---- objects ----

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            if (suspended > 0) createdWhileSuspended.Add(go);
        }

        // Awake and OnEnable for what became active under go (unless waking is suspended).
        internal static void Wake(GameObject go)
        {
            if (suspended > 0 || go.destroyed || !go.activeInHierarchy) return;
            WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    behaviours.Add(mb);
                    Call(mb, "Awake");
                }
                UpdateLive(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (go.activeInHierarchy && child.gameObject.activeSelf && !child.destroyed) WakeTree(child.gameObject);
        }

        // OnDisable for what became inactive under go; its coroutines stop.
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                UpdateLive(mb);
                mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray()) Sleep(child.gameObject);
        }

        // OnEnable / OnDisable as the behaviour's enabled and active state changes.
        internal static void UpdateLive(MonoBehaviour mb)
        {
            bool should = mb.awoken && !mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy;
            if (should && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!should && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            GameObject go = obj as GameObject;
            if (go != null && t <= 0f) go.destroyPending = true;
            destroys.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (d.Value > time + 1e-9) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            Component c = obj as Component;
            // A Transform is skipped without a word, while Unity refuses to destroy a Transform
            // component and logs an error.
            if (c == null || c is Transform) return;
            DestroyComponent(c);
            c.gameObject.components.Remove(c);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            go.transform.destroyed = true;
            objects.Remove(go);
            if (hovered == go) hovered = null;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                if (mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            go.destroyed = true;
        }

        // ---- frame parts ----

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.live || mb.destroyed || mb.gameObject.destroyPending) continue;
                mb.started = true;
                IEnumerator routine = Call(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.live || mb.destroyed) continue;
                Call(mb, message); // nothing when the behaviour has no such method
            }
        }

        static void Triggers()
        {
            // Any two enabled, overlapping boxes exchange trigger messages, with no isTrigger flag
            // or Rigidbody needed as in Unity. Boxes that only touch do not count: centres 1 apart
            // on x with half-widths 0.5 each give 1 >= 1, so no contact. Each pair is stored with
            // the lower serial first, so the same two boxes match the previous step's set and get
            // OnTriggerStay rather than a second OnTriggerEnter.
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    BoxCollider box = c as BoxCollider;
                    if (box != null && box.enabled && !box.destroyed) boxes.Add(box);
                }
            }
            Vector3[] centers = new Vector3[boxes.Count], halves = new Vector3[boxes.Count];
            for (int i = 0; i < boxes.Count; i++)
            {
                Transform t = boxes[i].transform;
                Vector3 s = t.lossyScale;
                centers[i] = t.position + Vector3.Scale(s, boxes[i].center);
                Vector3 size = Vector3.Scale(s, boxes[i].size);
                halves[i] = new Vector3(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f);
            }
            HashSet<ColliderPair> now = new HashSet<ColliderPair>();
            List<ColliderPair> order = new List<ColliderPair>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (Within(boxes[i].transform, boxes[j].transform) || Within(boxes[j].transform, boxes[i].transform)) continue;
                    if (Math.Abs(centers[i].x - centers[j].x) >= halves[i].x + halves[j].x) continue;
                    if (Math.Abs(centers[i].y - centers[j].y) >= halves[i].y + halves[j].y) continue;
                    if (Math.Abs(centers[i].z - centers[j].z) >= halves[i].z + halves[j].z) continue;
                    ColliderPair p = boxes[i].serial < boxes[j].serial ? new ColliderPair { a = boxes[i], b = boxes[j] } : new ColliderPair { a = boxes[j], b = boxes[i] };
                    now.Add(p);
                    order.Add(p);
                }
            }
            HashSet<ColliderPair> before = touching;
            touching = now;
            foreach (ColliderPair p in order)
            {
                string message = before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                SendPair(p, message);
            }
            foreach (ColliderPair p in before)
            {
                if (now.Contains(p) || !Valid(p.a) || !Valid(p.b)) continue;
                SendPair(p, "OnTriggerExit");
            }
        }

        // One object's colliders (or its children's) make one body: they never touch each other.
        static bool Within(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent)
                if (t == ancestor) return true;
            return false;
        }

        static bool Valid(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        static void SendPair(ColliderPair p, string message)
        {
            if (!Valid(p.a) || !Valid(p.b)) return;
            SendToAll(p.a.gameObject, message, p.b);
            if (!Valid(p.a) || !Valid(p.b)) return;
            SendToAll(p.b.gameObject, message, p.a);
        }

        // A message to every awake MonoBehaviour of the object that has it (the argument is optional).
        static void SendToAll(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed) CallMessage(mb, message, arg);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName, lastFrame = Time.frameCount };
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.Stop();
                return;
            }
            object yielded = c.routine.Current;
            c.wait = yielded;
            WaitForSeconds w = yielded as WaitForSeconds;
            if (w != null) c.resumeAt = time + w.seconds;
            IEnumerator nested = yielded as IEnumerator;
            if (nested != null) c.wait = StartCoroutine(c.owner, nested, null);
        }

        static bool Ready(Coroutine c)
        {
            if (c.lastFrame >= Time.frameCount) return false;
            if (c.wait is WaitForSeconds) return time + 1e-9 >= c.resumeAt;
            AsyncOperation op = c.wait as AsyncOperation;
            if (op != null) return op.isDone;
            Coroutine inner = c.wait as Coroutine;
            if (inner != null) return inner.done;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !Ready(c)) continue;
                c.lastFrame = Time.frameCount;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // The enumerator a method of that name returns (with the value, or without an argument).
        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo m = value == null ? FindMethod(mb.GetType(), methodName, 0) : null;
            if (m == null) m = FindMethodFor(mb.GetType(), methodName, value);
            if (m == null) m = FindMethod(mb.GetType(), methodName, 0);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
            return m.Invoke(mb, args) as IEnumerator;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float delay)
        {
            invokes.Add(new Invocation { target = mb, method = methodName, due = time + Math.Max(0f, delay), order = invokeCount++ });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.due <= time + 1e-9).OrderBy(i => i.due).ThenBy(i => i.order).ToArray())
            {
                invokes.Remove(i);
                if (i.target.destroyed) continue;
                if (FindMethod(i.target.GetType(), i.method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                Call(i.target, i.method);
            }
        }

        // ---- messages ----

        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methodCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            foreach (MethodInfo m in Methods(type, name))
                if (m.GetParameters().Length == parameters) return m;
            return null;
        }

        static MethodInfo FindMethodFor(Type type, string name, object value)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != 1) continue;
                Type pt = ps[0].ParameterType;
                if (value == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(value)) return m;
            }
            return null;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, new object[0]);
        }

        // Calls the method with the value (one parameter that takes it) or without arguments; false if none.
        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = value == null ? FindMethod(mb.GetType(), name, 0) : null;
            if (m == null) m = FindMethodFor(mb.GetType(), name, value);
            if (m == null) m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            return true;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        // ---- scenes ----

        internal static void RequestLoad(string name, bool additive, AsyncOperation operation)
        {
            loads.Add(new LoadRequest { name = name, additive = additive, operation = operation });
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < sceneNames.Count ? sceneNames[index] : null;
        }

        // Loads asked so far, in order; an asynchronous one waits for allowSceneActivation.
        static void ProcessLoads()
        {
            if (loading) return;
            loading = true;
            try
            {
                while (loads.Count > 0)
                {
                    LoadRequest r = loads[0];
                    if (r.operation != null && !r.operation.allowSceneActivation) break;
                    loads.RemoveAt(0);
                    LoadNow(r.name, r.additive);
                    if (r.operation != null) r.operation.isDone = true;
                }
            }
            finally { loading = false; }
        }

        static void LoadNow(string name, bool additive)
        {
            string registered = name == null ? null : sceneNames.FirstOrDefault(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase));
            if (registered == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go);
                behaviours.RemoveAll(b => b.destroyed);
                Application.loadedLevelName = registered;
                Application.loadedLevel = sceneNames.IndexOf(registered);
            }
            List<GameObject> created = Build(scenes[registered]);
            foreach (GameObject go in created) Wake(go);
            RunDestroys();
            if (SceneLoaded != null) SceneLoaded(registered);
            ProcessLoads();
        }

        // Runs a builder with waking suspended, then fills the blank placeholders; returns what it created.
        static List<GameObject> Build(Action build)
        {
            List<GameObject> outer = createdWhileSuspended;
            List<GameObject> created = new List<GameObject>();
            createdWhileSuspended = created;
            suspended++;
            try
            {
                build();
                FillPlaceholders(created);
            }
            finally
            {
                suspended--;
                createdWhileSuspended = outer;
            }
            return created;
        }

        // The objects built from here on are the outer builder's (or wake now, when none runs).
        static void Hand(List<GameObject> created)
        {
            if (suspended > 0) createdWhileSuspended.AddRange(created);
            else foreach (GameObject go in created) Wake(go);
        }

        static readonly Assembly stubs = typeof(Object).Assembly;

        // Every null public or [SerializeField] field of the game's components typed GameObject, Transform or a
        // stand-in component gets a child named after the field, holding that component.
        static void FillPlaceholders(List<GameObject> created)
        {
            // Unity leaves an unassigned reference null, so code that would meet a missing
            // reference there finds this blank child object instead. Objects added to created
            // while the loop runs (the new children) are checked too, since the count is read on
            // each pass.
            for (int n = 0; n < created.Count; n++)
            {
                GameObject go = created[n];
                if (go.destroyed) continue;
                foreach (Component c in go.components.ToArray())
                {
                    for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                            if (f.IsNotSerialized || !Fillable(f.FieldType)) continue;
                            if (!ReferenceEquals(f.GetValue(c), null)) continue;
                            GameObject child = new GameObject(f.Name);
                            child.transform.SetParent(go.transform, false);
                            object value = f.FieldType == typeof(GameObject) ? child
                                : f.FieldType == typeof(Transform) ? (object)child.transform
                                : child.AddComponent(f.FieldType);
                            f.SetValue(c, value);
                        }
                    }
                }
            }
        }

        static bool Fillable(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Transform)) return true;
            return typeof(Component).IsAssignableFrom(type) && type.Assembly == stubs && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        // ---- prefabs and clones ----

        // The template of a registered prefab, built once (it never wakes).
        internal static GameObject Prefab(string path)
        {
            GameObject template;
            if (templates.TryGetValue(path, out template)) return template;
            Func<GameObject> build;
            if (!prefabs.TryGetValue(path, out build)) return null;
            GameObject root = null;
            List<GameObject> created = Build(() => root = build());
            if (root == null) return null;
            root = root.transform.Root.gameObject;
            root.template = true;
            RemoveFromWorld(root);
            created.RemoveAll(go => go.destroyed || go.transform.Root.gameObject == root);
            Hand(created);
            templates[path] = root;
            return root;
        }

        static void RemoveFromWorld(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) RemoveFromWorld(child.gameObject);
        }

        // Instantiate: the whole hierarchy, each component a new instance with its fields copied;
        // references into the hierarchy point at the clones. The clone wakes (with the scene while a builder runs).
        internal static Object Clone(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            List<GameObject> outer = createdWhileSuspended;
            createdWhileSuspended = created;
            suspended++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                if (place != null) place(clone.transform);
            }
            finally
            {
                suspended--;
                createdWhileSuspended = outer;
            }
            Hand(created);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeField = source.activeField;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.AttachTo(go.transform);
            }
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            Behaviour sb = source as Behaviour;
            if (sb != null) ((Behaviour)copy).enabledField = sb.enabledField;
            // Every instance field declared in the game's own classes is copied, private and
            // unserialized ones included, whereas Unity's Instantiate carries over only serialized
            // fields and leaves the rest at their initial values.
            for (Type t = source.GetType(); t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(source);
                    object fresh = f.GetValue(copy);
                    object result;
                    if (CopyValue(f.FieldType, value, fresh, map, out result)) f.SetValue(copy, result);
                }
            }
        }

        // Value types, strings and engine objects (remapped into the clone) are copied, lists and arrays of
        // them too (as new ones); any other reference keeps the new instance's own (or the original's when it has none).
        static bool CopyValue(Type type, object value, object fresh, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null || type.IsValueType || value is string) return true;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped)) result = mapped;
                return true;
            }
            Type element = null;
            if (value is Array && ((Array)value).Rank == 1) element = value.GetType().GetElementType();
            else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) element = value.GetType().GetGenericArguments()[0];
            if (element != null && (element.IsValueType || element == typeof(string) || typeof(Object).IsAssignableFrom(element)))
            {
                IList list = (IList)value;
                IList copy;
                if (value is Array) copy = Array.CreateInstance(element, list.Count);
                else copy = (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    object item = list[i];
                    Object mapped;
                    if (item is Object && map.TryGetValue((Object)item, out mapped)) item = mapped;
                    if (value is Array) copy[i] = item;
                    else copy.Add(item);
                }
                result = copy;
                return true;
            }
            // A reference to any other class keeps the object the new instance's initializer made,
            // or, when that is null, shares the original's object; Unity instead gives each clone
            // its own deep copy of a serializable class field.
            return fresh == null;
        }
    }
}
