// Stand-in for the Unity engine's player loop: the live objects, the script messages (Awake,
// OnEnable, Start, Update, ...) called by name, coroutines, invokes, destroys, scene loads and the
// placeholders of a built scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        const double Eps = 1e-6;
        const int PlaceholderDepth = 2;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static bool building;
        static readonly List<Component> built = new List<Component>();
        static readonly Dictionary<Component, int> builtDepth = new Dictionary<Component, int>();
        static GameObject mouseTarget;
        internal static string pendingScene;

        class InvokeEntry
        {
            public MonoBehaviour mb;
            public string method;
            public double due;
            public float repeat;
        }

        // ---------------------------------------------------------------- objects

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        /** The object and everything under it, depth first. */
        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in Hierarchy(c.gameObject)) yield return g;
        }

        internal static IEnumerable<Object> FindActiveOfType(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            // Adding a Transform gives back the object's own transform here, while Unity refuses a
            // second Transform with an error and gives null.
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;

            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            if (building) built.Add(c);
            else if (mb != null && go.activeInHierarchy) AwakeAndEnable(mb);
            return c;
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabledValue && mb.go.activeInHierarchy)
                CallMessage(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject root, bool active)
        {
            if (building) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(root, root, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed) continue;
                if (active)
                {
                    if (mb.go.activeInHierarchy) AwakeAndEnable(mb);
                }
                else
                {
                    if (mb.awoken && mb.enabledValue) CallMessage(mb, "OnDisable");
                    StopCoroutines(mb, c => true);
                }
            }
        }

        static void Collect(GameObject go, GameObject root, List<MonoBehaviour> list)
        {
            if (go != root && !go.activeSelfValue) return;
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, root, list);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (building) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
            CallMessage(mb, value ? "OnEnable" : "OnDisable");
        }

        // ---------------------------------------------------------------- messages by name

        static MethodInfo[] Methods(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        /** Calls the named method on the script if it has one; a method that returns an IEnumerator
         * runs as a coroutine. False when there is no such method. */
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = ms[0];
            foreach (MethodInfo x in ms)
                if ((x.GetParameters().Length == 1) == (arg != null)) { m = x; break; }
            object result = Call(mb, m, arg);
            if (result is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e);
            return true;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        /** As the engine does: an exception in a script is logged and the frame goes on. */
        internal static void LogException(Exception e)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.enabledValue || !mb.go.activeInHierarchy) continue;
                if (Methods(mb.GetType(), name).Length == 0) continue;
                CallMessage(mb, name);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.started || !mb.awoken || !mb.enabledValue || !mb.go.activeInHierarchy) continue;
                mb.started = true;
                CallMessage(mb, "Start");
            }
        }

        internal static void SendMouse(GameObject go, string name)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabledValue && go.activeInHierarchy)
                    CallMessage(mb, name);
        }

        /** OnCollisionEnter / OnTriggerEnter / OnTriggerExit to every script of the object. */
        internal static void SendPhysics(GameObject go, string name, object arg)
        {
            if (go == null || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                    CallMessage(mb, name, arg);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.timeD + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)mb && match(c)) Finish(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { Finish(c); continue; }
                // Only WaitForEndOfFrame, WaitForSeconds and Coroutine are waited on here, and any
                // other value that is not an IEnumerator resumes on the next frame, whereas Unity
                // waits on some other yield values too, such as an AsyncOperation until it is
                // done.
                bool ready;
                if (c.waiting is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || c.yieldFrame >= Time.frameCount) ready = false;
                else if (c.waiting is WaitForSeconds) ready = Time.timeD >= c.resumeAt - Eps;
                else if (c.waiting is Coroutine other) ready = other.done;
                else ready = true;
                if (ready) Step(c);
            }
        }

        // ---------------------------------------------------------------- invokes

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { mb = mb, method = method, due = Time.timeD + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(e => e.mb == (object)mb && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (e.mb.destroyed) { invokes.Remove(e); continue; }
                if (Time.timeD < e.due - Eps) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else invokes.Remove(e);
                if (!CallMessage(e.mb, e.method))
                    Debug.Log("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj) { destroys.Add(obj); }

        static void RunDestroys()
        {
            Object[] due = destroys.ToArray();
            destroys.Clear();
            foreach (Object o in due)
                if (!o.destroyed) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>(Hierarchy(go));
                foreach (GameObject g in all)
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) Retire(mb, active);
                }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                    if (mouseTarget == g) mouseTarget = null;
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it with an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb) Retire(mb, c.go.activeInHierarchy);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Retire(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed) return;
            if (mb.awoken && active && mb.enabledValue) CallMessage(mb, "OnDisable");
            if (mb.awoken) CallMessage(mb, "OnDestroy");
            StopCoroutines(mb, c => true);
            CancelInvoke(mb, null);
            behaviours.Remove(mb);
        }

        // ---------------------------------------------------------------- frames and scenes

        internal static void Frame()
        {
            Time.Advance();
            Input.NewFrame();
            if (Time.timeScale > 0f)
            {
                RunStarts();
                // Scripts get no FixedUpdate message in this stub. The physics advances exactly
                // one step of 0.02 s times timeScale per frame, and none while timeScale is 0,
                // whereas Unity calls FixedUpdate and may run zero or several fixed steps in one
                // frame.
                Physics.Step(0.02f * Time.timeScale);
            }
            Pointer();
            RunStarts();
            Broadcast("Update");
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here, all to the object under the
        /// pointer at the press, while Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit and
        /// OnMouseUpAsButton.
        /// </summary>
        static void Pointer()
        {
            Camera cam = Camera.main;
            Collider under = cam != null ? Physics.PickAt(cam, Input.pointer) : null;
            if (Input.down)
            {
                mouseTarget = under != null ? under.gameObject : null;
                if (mouseTarget != null) SendMouse(mouseTarget, "OnMouseDown");
            }
            if (Input.pressed && mouseTarget != null) SendMouse(mouseTarget, "OnMouseDrag");
            if (Input.up && mouseTarget != null)
            {
                GameObject t = mouseTarget;
                mouseTarget = null;
                SendMouse(t, "OnMouseUp");
            }
        }

        /** Destroys the scene's objects (not those kept by DontDestroyOnLoad) and builds the named scene. */
        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject go in LiveObjects())
                if (!go.destroyed && go.transform.parentT == null && !go.keptOnLoad) DestroyNow(go);
            EngineHost.SceneName = name;
            Build(name);
        }

        static void Build(string name)
        {
            building = true;
            built.Clear();
            builtDepth.Clear();
            try
            {
                if (EngineHost.SceneBuilder != null) EngineHost.SceneBuilder(name);
                for (int i = 0; i < built.Count; i++)
                {
                    Component c = built[i];
                    int depth;
                    if (!builtDepth.TryGetValue(c, out depth)) depth = 0;
                    if (depth <= PlaceholderDepth && !c.destroyed) FillFields(c, depth);
                }
            }
            finally
            {
                building = false;
            }
            List<Component> list = new List<Component>(built);
            built.Clear();
            builtDepth.Clear();
            foreach (Component c in list)
                if (c is MonoBehaviour mb && !mb.destroyed && mb.go.activeInHierarchy) AwakeAndEnable(mb);
        }

        // ---------------------------------------------------------------- placeholders

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static bool IsSerializableClass(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        static bool IsGameType(Type t) { return t.Assembly != typeof(Engine).Assembly; }

        /** The serialized fields declared by the type and its bases of the game's own. */
        static IEnumerable<FieldInfo> GameFields(Type type)
        {
            for (Type t = type; t != null && IsGameType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /** Fills the still-null serialized fields of a component the scene builder added. */
        static void FillFields(Component c, int depth)
        {
            foreach (FieldInfo f in GameFields(c.GetType())) FillField(c, f, depth, 0);
        }

        static void FillField(object owner, FieldInfo f, int depth, int nesting)
        {
            object value = f.GetValue(owner);
            if (value != null && !(value is Object o && o.destroyed)) return;
            object filled = Placeholder(f.FieldType, f.Name, depth, nesting);
            if (filled != null) f.SetValue(owner, filled);
        }

        /// <summary>
        /// Unity gives an unassigned serialized string, array, list or [Serializable] class an
        /// empty value, as here, but leaves unassigned GameObject, component and asset references
        /// null. This stub instead creates new objects, components (an abstract Collider becomes a
        /// BoxCollider, and other abstract types become the first concrete type by name) and blank
        /// assets for them.
        /// </summary>
        static object Placeholder(Type type, string name, int depth, int nesting)
        {
            if (type == typeof(string)) return "";
            if (type == typeof(GameObject)) return new GameObject(name);
            if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Type concrete = Concrete(type);
                if (concrete == null) return null;
                GameObject go = new GameObject(name);
                if (typeof(Transform).IsAssignableFrom(concrete)) return go.transform;
                if (concrete.Name == "Button" && concrete.Namespace == "UnityEngine.UI")
                {
                    Type image = typeof(Engine).Assembly.GetType("UnityEngine.UI.Image");
                    if (image != null) Mark(AddComponent(go, image), depth + 1);
                }
                int before = built.Count;
                Component c = AddComponent(go, concrete);
                for (int i = before; i < built.Count; i++) Mark(built[i], depth + 1);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // Art (the engine's own asset types) is a blank asset; the game's data assets stay empty.
                if (IsGameType(type) || type.IsAbstract) return null;
                return Resources.Blank(type, name);
            }
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && IsSerializableClass(type) && !typeof(Delegate).IsAssignableFrom(type)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && nesting < 4)
            {
                object inst = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in GameFields(type)) FillField(inst, f, depth, nesting + 1);
                return inst;
            }
            return null;
        }

        static void Mark(Component c, int depth)
        {
            if (!builtDepth.ContainsKey(c)) builtDepth[c] = depth;
        }

        static Type Concrete(Type type)
        {
            if (!type.IsAbstract) return type;
            if (type == typeof(Collider)) return typeof(BoxCollider);
            List<Type> found = new List<Type>();
            foreach (Type t in type.Assembly.GetTypes())
                if (!t.IsAbstract && type.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) found.Add(t);
            found.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
            return found.Count > 0 ? found[0] : null;
        }

        // ---------------------------------------------------------------- reset

        internal static void Reset()
        {
            building = false;
            foreach (GameObject go in LiveObjects())
                if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            built.Clear();
            builtDepth.Clear();
            pendingScene = null;
            mouseTarget = null;
            Physics.Reset();
        }
    }
}
