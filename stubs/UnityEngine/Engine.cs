// Stand-in for Unity's player loop, scene loading and serializer: runs the objects of one device, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<GameObject> persistent = new HashSet<GameObject>();
        internal static bool assetMode;
        static int building;
        static List<Component> pending = new List<Component>();
        static List<Component> blanks = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string loadRequest;

        public static string ActiveScene = "";
        public static int ActiveSceneIndex = -1;
        public static List<string> Output = new List<string>();
        public static List<string> GuiLabels = new List<string>();
        public static event Action BeforeUpdate;
        public static event Action SceneLoaded;
        public static int FrameCount;

        // input given by the device's commands
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseUp;
        static bool releasePending;
        internal static GameObject aimed;
        internal static Vector2 aimedUV;

        public static void Log(string line) { Output.Add(line); }

        public static void Key(KeyCode key) { keysPending.Add(key); }
        public static void Press() { mouseHeld = true; }
        public static void Release() { mouseHeld = false; releasePending = true; }
        public static void Aim(GameObject target, float u, float v) { aimed = target; aimedUV = new Vector2(u, v); }

        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g.transform.parent == null).ToList(); } }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
            sceneOrder.Add(name);
        }

        public static void RegisterPrefab(string name, Func<GameObject> builder) { prefabBuilders[name] = builder; }

        public static GameObject Prefab(string name)
        {
            if (!prefabs.ContainsKey(name) && prefabBuilders.ContainsKey(name)) prefabs[name] = Asset(prefabBuilders[name]);
            return prefabs.ContainsKey(name) ? prefabs[name] : null;
        }

        // builds an object that is not in the scene, as a prefab is
        public static GameObject Asset(Func<GameObject> build)
        {
            bool was = assetMode;
            assetMode = true;
            GameObject go = Build(build);
            assetMode = was;
            return go;
        }

        static T Build<T>(Func<T> build)
        {
            List<Component> outer = pending;
            bool asAsset = assetMode;
            pending = new List<Component>();
            building++;
            T result = build();
            ApplyDefaults();
            building--;
            if (!asAsset) outer.AddRange(pending);
            pending = outer;
            if (building == 0) AwakePending();
            return result;
        }

        public static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
        public static bool Loading { get { return loadRequest != null; } }

        public static void LoadScene(string name) { loadRequest = name; }

        public static void LoadSceneNow(string name)
        {
            loadRequest = null;
            foreach (GameObject root in Roots)
                if (!persistent.Contains(root)) root.DestroyNow();
            ActiveScene = name;
            ActiveSceneIndex = SceneIndex(name);
            Build(() => { scenes[name](); return 0; });
            SceneLoaded?.Invoke();
        }

        public static void Frame()
        {
            FrameCount++;
            // deltaTime is a fixed step of one over targetFrameRate, or 1/30 when none is set,
            // while Unity measures the real time the last frame took.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.time += Time.deltaTime;
            keysDown = keysPending;
            keysPending = new HashSet<KeyCode>();
            mouseUp = releasePending;
            releasePending = false;

            foreach (MonoBehaviour m in Behaviours())
                if (!m.started && m.isActiveAndEnabled) { m.started = true; Message(m, "Start"); }
            BeforeUpdate?.Invoke();
            foreach (MonoBehaviour m in Behaviours()) if (m.started && m.isActiveAndEnabled) Message(m, "Update");
            foreach (MonoBehaviour m in Behaviours()) if (m.isActiveAndEnabled) Message(m, "LateUpdate");
            // Coroutines waiting on null or WaitForSeconds resume after LateUpdate here; Unity
            // resumes them after Update and before LateUpdate.
            foreach (MonoBehaviour m in Behaviours()) RunRoutines(m, false);
            foreach (MonoBehaviour m in Behaviours()) RunInvokes(m);
            GuiLabels.Clear();
            // OnGUI runs once per frame in this stub, while Unity calls it several times per
            // frame, once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour m in Behaviours()) if (m.isActiveAndEnabled) Message(m, "OnGUI");
            foreach (MonoBehaviour m in Behaviours()) RunRoutines(m, true);
            if (loadRequest != null) LoadSceneNow(loadRequest);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Added(Component c)
        {
            if (building > 0 || assetMode) pending.Add(c);
            else if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) Wake(m);
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.destroyed || !m.gameObject.activeInHierarchy) return;
            if (!m.awoken) { m.awoken = true; Message(m, "Awake"); }
            if (m.enabled && !m.destroyed) Message(m, "OnEnable");
        }

        static void AwakePending()
        {
            List<Component> list = pending;
            pending = new List<Component>();
            blanks.Clear();
            foreach (MonoBehaviour m in list.OfType<MonoBehaviour>()) Wake(m);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
            {
                if (!(b is MonoBehaviour m) || building > 0 || b.gameObject.asset) continue;
                if (active && b.gameObject.activeInHierarchy) Wake(m);
                else if (!active)
                {
                    m.routines.Clear();
                    if (m.enabled && m.awoken) Message(m, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool on)
        {
            if (b is MonoBehaviour m && building == 0) { if (on) Wake(m); else Message(m, "OnDisable"); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name);
            methods[(type, name)] = found;
            return found;
        }

        // calls a message method by name, as Unity does; an exception is logged and the frame goes on
        public static object Message(MonoBehaviour m, string name, params object[] args)
        {
            MethodInfo mi = FindMethod(m.GetType(), name);
            if (mi == null || m.destroyed) return null;
            int n = mi.GetParameters().Length;
            try
            {
                object result = mi.Invoke(m, n == 0 ? null : args.Take(n).Concat(Enumerable.Repeat<object>(null, Math.Max(0, n - args.Length))).ToArray());
                // Any message method that returns IEnumerator is started as a coroutine here,
                // Awake and Update included; Unity does not run Awake or Update as coroutines.
                if (result is IEnumerator e && mi.ReturnType == typeof(IEnumerator)) StartRoutine(m, e);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        // calls a method by name on every active MonoBehaviour
        public static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour m in Behaviours()) if (m.isActiveAndEnabled) Message(m, name, args);
        }

        public class Routine
        {
            public IEnumerator body;
            public Coroutine handle = new Coroutine();
            public float until;
            public int frame;
            public bool endOfFrame, done;
            public Routine waitingOn;
        }

        public class Invocation
        {
            public string method;
            public float at, rate;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { body = body };
            r.handle.routine = r;
            owner.routines.Add(r);
            Step(owner, r);
            return r.handle;
        }

        static void Step(MonoBehaviour owner, Routine r)
        {
            r.endOfFrame = false;
            r.waitingOn = null;
            r.until = 0;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more)
            {
                r.done = true;
                owner.routines.Remove(r);
                return;
            }
            r.frame = FrameCount;
            object y = r.body.Current;
            if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame) r.endOfFrame = true;
            else if (y is Coroutine c) r.waitingOn = c.routine;
            else if (y is IEnumerator e) r.waitingOn = StartRoutine(owner, e).routine;
        }

        static void RunRoutines(MonoBehaviour m, bool endOfFrame)
        {
            foreach (Routine r in m.routines.ToList())
            {
                if (!m.gameObject.activeInHierarchy || m.destroyed || !m.routines.Contains(r) || r.endOfFrame != endOfFrame) continue;
                if (r.waitingOn != null ? !r.waitingOn.done : (r.until > 0 ? Time.time < r.until : r.frame >= FrameCount && !endOfFrame)) continue;
                Step(m, r);
            }
        }

        static void RunInvokes(MonoBehaviour m)
        {
            foreach (Invocation i in m.invokes.ToList())
            {
                if (m.destroyed || !m.gameObject.activeInHierarchy || !m.invokes.Contains(i) || Time.time < i.at) continue;
                if (i.rate < 0) m.invokes.Remove(i);
                else i.at += Math.Max(i.rate, Time.deltaTime);
                Message(m, i.method);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        // what the serializer and the scene's designer would have set: no serialized field stays null
        static void ApplyDefaults()
        {
            for (int i = 0; i < pending.Count; i++)
            {
                Component c = pending[i];
                if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Engine).Assembly) continue;
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (f.GetValue(c) != null || f.IsInitOnly) continue;
                    object blank = Blank(f.FieldType, f.Name, c, !blanks.Contains(c));
                    if (blank != null) f.SetValue(c, blank);
                }
            }
        }

        static object Blank(Type type, string name, Component owner, bool objects)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            // For unset Object fields this stub makes an inactive child object named after the
            // field, or a new instance, whereas Unity's serializer leaves unassigned references
            // null.
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!objects || type.IsAbstract) return null;
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject go = new GameObject(name);
                    go.active = false;
                    go.transform.SetParent(owner.transform);
                    if (type == typeof(GameObject)) return go;
                    Component made = go.AddComponent(type);
                    blanks.Add(made);
                    return made;
                }
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        // Instantiate: clones a hierarchy, pointing references inside it at the clones
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, Action<GameObject> beforeAwake = null)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasAsset = assetMode;
            assetMode = false;
            building++;
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.transform.SetParent(parent);
            beforeAwake?.Invoke(copy);
            building--;
            assetMode = wasAsset;
            if (building == 0) AwakePending();
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
