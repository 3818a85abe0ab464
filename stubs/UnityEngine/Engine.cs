// Stands in for the Unity engine's player loop: object lifetime, callbacks, coroutines, messages, cloning and placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float Step = 1 / 30f;
        public static int PlaceholderArrayLength = 5;
        const int MaxDepth = 3;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static List<GameObject> built = new List<GameObject>();
        static int building;
        static bool inFrame;
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // ---- host API ----
        public static void Reset(string saveFolder)
        {
            // This host call has no Unity counterpart. It marks every object destroyed and empties
            // the engine, scene, resource, time and input state. It then points persistentDataPath
            // at saveFolder and reads PlayerPrefs from there.
            foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            all.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); built.Clear(); building = 0; inFrame = false;
            Application.Clear();
            Resources.Clear();
            Time.Clear();
            Input.Clear();
            Directory.CreateDirectory(saveFolder);
            Application.persistentDataPath = saveFolder;
            PlayerPrefs.Load();
        }

        public static void Frame()
        {
            inFrame = true;
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    if (CallLife(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                }
            foreach (var mb in behaviours.ToArray()) if (mb.started && Live(mb)) CallLife(mb, "Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.owner.destroyed || Time.time < inv.due) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                var m = FindMethod(inv.owner.GetType(), inv.method, false);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
                else Call(inv.owner, m, null);
            }
            foreach (var mb in behaviours.ToArray()) if (mb.started && Live(mb)) CallLife(mb, "LateUpdate");
            Application.Progress();
            foreach (var d in doomed.ToArray()) if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.obj, true); }
            all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            Time.Advance();
            Input.EndFrame();
            inFrame = false;
        }

        public static void Run(float seconds)
        {
            // This host call runs enough fixed frames to cover the time. With a Step of 1/30,
            // Run(1) divides to about 29.999998 and runs 30 frames. The 1e-4 margin keeps a
            // quotient that float rounding pushes just above a whole number from adding one more
            // frame.
            for (int n = (int)Math.Ceiling(seconds / Step - 1e-4); n > 0; n--) Frame();
        }

        public static GameObject SceneObject(string name, params Type[] components)
        {
            GameObject g = null;
            Build(() => { g = new GameObject(name) { placeholder = true }; foreach (var t in components) AddComponent(g, t, true); });
            return g;
        }

        public static void LoadScene(int index) => Application.Load(index);

        // ---- lifetime ----
        internal static void Register(GameObject g)
        {
            all.Add(g);
            if (building > 0) { g.pending = true; built.Add(g); }
        }

        internal static void Build(Action action)
        {
            building++;
            try { action(); }
            finally { building--; }
            if (building > 0) return;
            var list = built; built = new List<GameObject>();
            foreach (var g in list) g.pending = false;
            foreach (var g in list) if (g.inScene && g.activeInHierarchy) AwakenObject(g);
        }

        internal static IEnumerable<GameObject> Objects() => all.Where(g => g.inScene).ToArray();

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabledValue && mb.go.activeInHierarchy && mb.go.inScene;

        internal static Component AddComponent(GameObject g, Type type, bool fill)
        {
            if (type == typeof(Transform)) return g.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(g);
            g.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            // Unity leaves an unassigned serialized reference null and an empty array empty. Here,
            // when fill is set on a placeholder object less than MaxDepth deep, such fields get
            // placeholder children, clips or components, and null or empty arrays get
            // PlaceholderArrayLength placeholders.
            if (fill && g.placeholder && g.depth < MaxDepth) Fill(c);
            if (c is MonoBehaviour m && !g.pending && g.inScene && g.activeInHierarchy) Awaken(m);
            return c;
        }

        internal static Component AutoAdd(GameObject g, Type type)
        {
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)) return null;
            return AddComponent(g, type, true);
        }

        static void AwakenObject(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; CallLife(mb, "Awake"); }
            if (mb.enabledValue && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy) { mb.enableCalled = true; CallLife(mb, "OnEnable"); }
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableCalled) { mb.enableCalled = false; CallLife(mb, "OnDisable"); }
                    StopCoroutines(mb, _ => true);
                }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (now != was && g.inScene) Walk(g, now);
        }

        static void Walk(GameObject g, bool now)
        {
            if (g.destroyed || g.activeInHierarchy != now) return;
            if (!now) Deactivate(g);
            else if (!g.pending) AwakenObject(g);
            foreach (var t in g.transform.children.ToArray()) if (t.go.activeSelfValue) Walk(t.go, now);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awoken || !mb.go.inScene || !mb.go.activeInHierarchy) return;
            if (mb.enabledValue && !mb.enableCalled) { mb.enableCalled = true; CallLife(mb, "OnEnable"); }
            else if (!mb.enabledValue && mb.enableCalled) { mb.enableCalled = false; CallLife(mb, "OnDisable"); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj, bool callbacks)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                var tree = new List<GameObject>();
                Subtree(g, tree);
                if (callbacks && g.inScene)
                {
                    foreach (var x in tree) if (x.activeInHierarchy) Deactivate(x);
                    foreach (var x in tree)
                        foreach (var c in x.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) CallLife(mb, "OnDestroy");
                }
                g.transform.parent?.children.Remove(g.transform);
                foreach (var x in tree) { x.destroyed = true; foreach (var c in x.components) Gone(c); }
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                if (callbacks && c is MonoBehaviour mb && c.go.inScene)
                {
                    if (mb.enableCalled) { mb.enableCalled = false; CallLife(mb, "OnDisable"); }
                    if (mb.awoken) CallLife(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                Gone(c);
            }
            else obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, _ => true); invokes.RemoveAll(i => i.owner == mb); }
        }

        static void Subtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var t in g.transform.children) Subtree(t.go, list);
        }

        internal static void KeepOnLoad(Object obj)
        {
            var g = obj as GameObject ?? (obj as Component)?.go;
            // Unity's DontDestroyOnLoad keeps only root objects and warns for a child; here the
            // root of the given object's hierarchy is marked, so a child keeps its whole tree.
            if (g != null) g.transform.root.go.keep = true;
        }

        internal static void UnloadScene()
        {
            foreach (var g in Objects().Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(g, true);
        }

        // ---- lookup ----
        internal static GameObject Find(string path)
        {
            var parts = path.Split('/');
            bool rooted = path.StartsWith("/");
            if (rooted) parts = parts.Skip(1).ToArray();
            foreach (var g in Objects())
            {
                if (g.name != parts[^1] || !g.activeInHierarchy) continue;
                var t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.parent; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!rooted || t.parent == null)) return g;
            }
            return null;
        }

        internal static Object[] FindAll(Type type, bool activeOnly)
        {
            var gos = Objects().Where(g => !activeOnly || g.activeInHierarchy);
            if (type == typeof(GameObject)) return gos.ToArray();
            return gos.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        // ---- reflection calls ----
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(Inst).Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
                m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
            }
            return methods[key] = m;
        }

        static object CallLife(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, false);
            return m == null || m.GetParameters().Length > 0 ? null : Call(mb, m, null);
        }

        internal static object Call(object target, MethodInfo m, object value)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) });
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        static object Convert(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            return t.IsEnum ? Enum.ToObject(t, v) : System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void Message(GameObject[] targets, string name, object value, SendMessageOptions options)
        {
            bool any = false, received = false;
            foreach (var g in targets)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                any = true;
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed || !(c is MonoBehaviour)) continue;
                    var m = FindMethod(c.GetType(), name, value != null);
                    if (m == null) continue;
                    received = true;
                    Call(c, m, value);
                }
            }
            if (any && !received && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        internal static void LogException(Exception e)
        {
            var frames = new System.Diagnostics.StackTrace(e, false).GetFrames().Select(f => f.GetMethod())
                .Where(m => m?.DeclaringType != null && !(m.DeclaringType.Namespace ?? "").StartsWith("System")).Take(2)
                .Select(m => m.DeclaringType.Name + "." + m.Name);
            // Unity logs the exception with its full stack trace; here one line gives the type,
            // the message and at most two frames outside System namespaces.
            Debug.Line("[Exception] ", $"{e.GetType().Name}: {e.Message} at {string.Join(" < ", frames)}");
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string name)
        {
            if (e == null || mb.destroyed) return null;
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = e, methodName = name };
            co.stack.Push(e);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = top.Current; co.waitStart = Time.time; co.waitFrame = inFrame ? Time.frameCount : Time.frameCount - 1;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.waitFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds w: return Time.time >= co.waitStart + w.seconds;
                case AsyncOperation a: return a.isDone;
                case WWW w: return w.isDone;
                case Coroutine c: return c.done;
                // Every other yielded value, null included, resumes on the next frame's coroutine
                // pass; Unity resumes WaitForEndOfFrame at the end of the same frame.
                default: return true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines) if (co.owner == mb && !co.done && which(co)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = mb, method = method, due = Time.time + time, rate = rate });

        // ---- placeholders ----
        static void Fill(Component c) => Fill(c, c.GetType(), SerializedFields(c.GetType()), c.go);

        // Fields of a component, or of a [Serializable] class it holds (which Unity never leaves null;
        // its blank string arrays have placeholder length too).
        static void Fill(object c, Type holder, IEnumerable<FieldInfo> fields, GameObject go)
        {
            foreach (var f in fields)
            {
                if (f.IsDefined(typeof(HideInInspector))) continue;
                var ft = f.FieldType;
                if (ft.IsArray && Fillable(ft.GetElementType(), holder))
                {
                    var arr = f.GetValue(c) as Array;
                    if (arr == null || arr.Length == 0) arr = Array.CreateInstance(ft.GetElementType(), PlaceholderArrayLength);
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) as Object == null) arr.SetValue(MakePlaceholder(go, f.Name + i, ft.GetElementType()), i);
                    f.SetValue(c, arr);
                }
                else if (Fillable(ft, holder) && f.GetValue(c) as Object == null) f.SetValue(c, MakePlaceholder(go, f.Name, ft));
                else if (ft == typeof(string[]) && !(c is Component) && f.GetValue(c) == null) f.SetValue(c, Enumerable.Repeat("", PlaceholderArrayLength).ToArray());
                else if (c is Component && ft.IsClass && ft.IsSerializable && !ft.IsArray && !ft.IsGenericType && ft != typeof(string) && !typeof(Delegate).IsAssignableFrom(ft)
                    && ft.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null)
                {
                    object v = Activator.CreateInstance(ft);
                    Fill(v, holder, ft.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(x => !x.IsInitOnly && !x.IsNotSerialized), go);
                    f.SetValue(c, v);
                }
            }
        }

        static bool Fillable(Type t, Type holder) =>
            t == typeof(GameObject) || t == typeof(Transform) || t == typeof(AudioClip) || t == typeof(AnimationClip) ||
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && !t.IsAssignableFrom(holder);

        static object MakePlaceholder(GameObject holder, string name, Type t)
        {
            if (t == typeof(AudioClip)) return new AudioClip { name = name, length = 1 };
            if (t == typeof(AnimationClip)) return new AnimationClip { name = name };
            var tr = holder.transform.children.FirstOrDefault(x => x.name == name && !x.destroyed);
            if (tr == null)
            {
                var g = new GameObject(name) { placeholder = true, depth = holder.depth + 1 };
                g.transform.SetParent(holder.transform, false);
                tr = g.transform;
            }
            if (t == typeof(GameObject)) return tr.go;
            if (t == typeof(Transform)) return tr;
            return tr.go.components.FirstOrDefault(x => !x.destroyed && t.IsInstanceOfType(x)) ?? AddComponent(tr.go, t, true);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Inst))
                    if (!f.IsLiteral && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Inst)) if (!f.IsLiteral && !f.IsInitOnly) yield return f;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.Copy();
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            Build(() =>
            {
                root = CloneTree(src, null, map);
                root.name = src.name + "(Clone)";
                if (pos.HasValue) root.transform.position = pos.Value;
                if (rot.HasValue) root.transform.rotation = rot.Value;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform))
                    {
                        var fields = sc is MonoBehaviour ? SerializedFields(sc.GetType()) : AllFields(sc.GetType());
                        foreach (var f in fields) if (Serializable(f.FieldType)) f.SetValue(pair.Value, CloneValue(f.GetValue(sc), map, 0));
                    }
            });
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { placeholder = src.placeholder, depth = src.depth, layer = src.layer, tag = src.tag, activeSelfValue = src.activeSelfValue };
            map[src] = g; map[src.transform] = g.transform;
            var st = src.transform;
            g.transform.localPosition = st.localPosition; g.transform.localRotation = st.localRotation; g.transform.localScale = st.localScale;
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.Attach(g);
                g.components.Add(d);
                if (d is MonoBehaviour mb) { mb.enabledValue = ((MonoBehaviour)c).enabledValue; behaviours.Add(mb); }
                map[c] = d;
            }
            foreach (var t in st.children.ToArray()) if (!t.destroyed) CloneTree(t.go, g.transform, map);
            return g;
        }

        static bool Serializable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            t.IsArray && Serializable(t.GetElementType()) ||
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]) ||
            t.IsClass && t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t); // Unity keeps no Dictionary: a clone's stays as its initializer made it

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CloneValue(x, map, depth));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsValueType || depth > 6) return v;
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
