// The engine stand-in's frame loop: what Unity's player does between frames. It calls the MonoBehaviour
// messages by reflection (private ones and those of base classes included), runs coroutines and Invoke, destroys
// objects at the end of the frame and activates loaded levels. The host and the tests call Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> levelQueue = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int coroutineFrame;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float due, repeat; }

        /// <summary>The host's part: called with a level's name when it is loaded, to put the level's scripts in it.</summary>
        public static Action<string> LevelLoader;

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            ActivateLevels();
            foreach (MonoBehaviour b in Snapshot())
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    CallMessage(b, "Start", null, false);
                }
            // FixedUpdate runs exactly once per Step whatever deltaTime is, while Unity runs it
            // zero or more times per frame to keep a fixed timestep.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.keysDown.Clear(); Input.keysUp.Clear(); Input.buttonsDown.Clear(); Input.buttonsUp.Clear();
        }

        /// <summary>Destroys every object and forgets the pending coroutines, invokes and levels.</summary>
        public static void Clear()
        {
            foreach (GameObject go in GameObject.AllObjects())
                if (go.transform.parent == null && !go.destroyed) go.DestroyNow();
            lock (coroutines) coroutines.Clear();
            lock (invokes) invokes.Clear();
            lock (destroyQueue) destroyQueue.Clear();
            lock (levelQueue) levelQueue.Clear();
        }

        static List<MonoBehaviour> Snapshot() { lock (behaviours) return new List<MonoBehaviour>(behaviours); }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Snapshot())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) CallMessage(b, message, null, false);
        }

        /// <summary>Sends a message to every live behaviour, as Unity does for OnApplicationQuit and OnLevelWasLoaded.</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in Snapshot())
                if (!b.destroyed && b.gameObject.activeInHierarchy) CallMessage(b, message, arg, true);
        }

        // ---- messages by reflection ----
        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            lock (methodCache)
            {
                MethodInfo found;
                if (methodCache.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            if (found == null || m.GetParameters().Length == 0) found = m;
                        }
                    if (found != null) break;
                }
                methodCache[key] = found;
                return found;
            }
        }

        internal static object InvokeMethod(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) { Debug.LogError("Trying to call method " + c.GetType().Name + "." + name + " that does not exist"); return null; }
            return Invoke(c, m, arg);
        }

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
                args = new[] { arg };
            }
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool CallMessage(Component c, string name, object arg, bool allowArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object r = Invoke(c, m, allowArg ? arg : null);
            IEnumerator e = r as IEnumerator;
            MonoBehaviour b = c as MonoBehaviour;
            if (e != null && b != null && !b.destroyed) b.StartCoroutine(e);
            return true;
        }

        // ---- life cycle ----
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            lock (behaviours) behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                CallMessage(b, "Awake", null, false);
            }
            if (b.m_Enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        // OnDisable only follows an OnEnable, as in Unity: a script that deactivates its object in Awake gets neither
        static void Enable(MonoBehaviour b)
        {
            b.enabledCalled = true;
            CallMessage(b, "OnEnable", null, false);
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            CallMessage(b, "OnDisable", null, false);
        }

        internal static void Instantiated(GameObject root)
        {
            List<MonoBehaviour> added = new List<MonoBehaviour>();
            Collect(root, added, false);
            lock (behaviours) behaviours.AddRange(added);
            if (root.activeInHierarchy) ActivationChanged(root, true);
        }

        static void Collect(GameObject go, List<MonoBehaviour> into, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf) return;
            foreach (Component c in go.components) if (c is MonoBehaviour) into.Add((MonoBehaviour)c);
            foreach (Transform t in go.transform.Children.ToArray()) Collect(t.gameObject, into, activeOnly);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            ActivationChangedTree(go, nowActive);
        }

        static void ActivationChangedTree(GameObject go, bool nowActive)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (nowActive) { if (go.activeInHierarchy) Wake(b); }
                else
                {
                    if (b.awoken && b.m_Enabled) Disable(b);
                    StopCoroutines(b, x => true);
                }
            }
            foreach (Transform t in go.transform.Children.ToArray())
                if (t.gameObject.activeSelf) ActivationChangedTree(t.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour bh)
        {
            MonoBehaviour b = bh as MonoBehaviour;
            if (b == null || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) Enable(b); else Disable(b);
        }

        internal static void ComponentDestroyed(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            if (b.awoken)
            {
                if (b.m_Enabled && b.gameObject.activeInHierarchy) Disable(b);
                CallMessage(b, "OnDestroy", null, false);
            }
            StopCoroutines(b, x => true);
            CancelInvoke(b, null);
            lock (behaviours) behaviours.Remove(b);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            lock (destroyQueue) destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due;
            lock (destroyQueue)
            {
                due = destroyQueue.FindAll(kv => kv.Value <= Time.time);
                destroyQueue.RemoveAll(kv => kv.Value <= Time.time);
            }
            foreach (KeyValuePair<Object, float> kv in due) if (kv.Key) kv.Key.DestroyNow();
        }

        // ---- Instantiate: Unity copies the serialized fields ----
        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, while Unity's serializer gives a null field of
            // a serializable class a new instance.
            if (v == null) return null;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            // The copy keeps the value's runtime type, while Unity serializes a plain serializable
            // field by its declared type, so a derived instance comes back as the base type.
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
            if (depth > 7) return v;
            if (t.IsArray)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            return null;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        // ---- coroutines and Invoke ----
        internal static void AddCoroutine(Coroutine c)
        {
            c.stepFrame = Time.frameCount;
            lock (coroutines) coroutines.Add(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            lock (coroutines)
                foreach (Coroutine c in coroutines.FindAll(c => c.owner == (object)owner && which(c)))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            List<Coroutine> list;
            lock (coroutines) list = new List<Coroutine>(coroutines);
            foreach (Coroutine c in list)
            {
                if (c.done) continue;
                if (!endOfFrame && c.stepFrame == Time.frameCount && !(c.waitFor is Coroutine)) continue;
                if (!c.Ready(endOfFrame)) continue;
                c.stepFrame = Time.frameCount;
                if (!c.Step()) lock (coroutines) coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            lock (invokes) invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            lock (invokes) invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            lock (invokes) return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            List<InvokeEntry> due;
            lock (invokes) due = invokes.FindAll(i => i.due <= Time.time);
            foreach (InvokeEntry i in due)
            {
                lock (invokes)
                {
                    if (!invokes.Contains(i)) continue;
                    if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                }
                if (i.owner.destroyed) { CancelInvoke(i.owner, null); continue; }
                if (i.owner.gameObject.activeInHierarchy) InvokeMethod(i.owner, i.method, null);
            }
        }

        // ---- levels ----
        internal static AsyncOperation QueueLevel(string name, bool additive, bool async)
        {
            AsyncOperation op = new AsyncOperation(name, additive, async);
            lock (levelQueue) levelQueue.Add(op);
            return op;
        }

        static void ActivateLevels()
        {
            List<AsyncOperation> ready;
            lock (levelQueue) ready = new List<AsyncOperation>(levelQueue);
            foreach (AsyncOperation op in ready)
            {
                if (op.progress < 0.9f) { op.progress = 0.9f; if (op.async) continue; }
                if (!op.allowSceneActivation) continue;
                lock (levelQueue) levelQueue.Remove(op);
                ActivateLevel(op.levelName, op.additive);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void ActivateLevel(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in GameObject.AllObjects())
                    if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed) go.DestroyNow();
                Application.SetLoadedLevel(name);
                Time.LevelLoaded();
            }
            if (LevelLoader != null) LevelLoader(name);
            if (!additive) SendToAll("OnLevelWasLoaded", Application.loadedLevel);
        }
    }
}
