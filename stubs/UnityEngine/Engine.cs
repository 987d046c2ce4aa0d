// Stand-in for the Unity engine: the player loop. It keeps the live objects, sends the scripts' messages
// (found by name, any visibility, the most derived declaration winning), runs coroutines and Invoke,
// copies objects for Instantiate and destroys them at the end of the frame. Not a Unity API: the host
// (Game/) and the tests drive it with Step() and Run(seconds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        public static bool QuitRequested;

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; public float Rate; }

        /// <summary>Forgets every object: a new, empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Objects.ToArray()) { g.m_Destroyed = true; foreach (Component c in g.components) c.m_Destroyed = true; }
            Objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            QuitRequested = false;
            Time.Reset();
            Mouse.Reset();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            StartNew();
            // FixedUpdate and the physics step run exactly once per frame here whenever timeScale
            // is above zero; Unity instead runs them as many times per frame as fixedDeltaTime
            // requires, which can be zero or several.
            if (Time.timeScale > 0)
            {
                ForEachBehaviour(b => b.m_Started, "FixedUpdate");
                Guard(Physics.Step);
            }
            Guard(Mouse.Frame);
            StartNew();
            ForEachBehaviour(b => b.m_Started, "Update");
            RunCoroutines();
            RunInvokes();
            ForEachBehaviour(b => b.m_Started, "LateUpdate");
            if (Time.timeScale > 0) Guard(AI.NavMeshAgent.Separate);
            ForEachBehaviour(b => true, "OnRenderObject");
            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            Input.EndFrame();
        }

        /// <summary>Start, once, for the behaviours enabled since: before the physics step and again before Update, as Unity does; a coroutine Start runs as one.</summary>
        static void StartNew()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) { b.m_Started = true; IEnumerator r = Message(b, "Start") as IEnumerator; if (r != null) StartCoroutine((MonoBehaviour)b, r); }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void ForEachBehaviour(Func<Behaviour, bool> filter, string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.m_Destroyed && b.isActiveAndEnabled && filter(b)) Message(b, message);
        }

        // ---------------- messages ----------------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[key] = m;
            return m;
        }

        /// <summary>Sends a message to one component; an exception is logged and the frame goes on.</summary>
        public static object Message(Component c, string name, object arg = null) { return Call(c, name, arg); }

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object Call(Component c, string name, object arg, bool required = false)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                if (required) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(c, m, arg);
        }

        // ---------------- objects ----------------

        internal static void Register(GameObject g) { Objects.Add(g); }

        internal static Component AddComponent(GameObject g, Type t)
        {
            // Only the first type a RequireComponent names is added here. Unity adds every type
            // the attribute names and also enforces DisallowMultipleComponent, which this stub
            // never checks.
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && g.GetComponent(r.m_Type0) == null) AddComponent(g, r.m_Type0);
            Component c = (Component)Activator.CreateInstance(t, true);
            c.m_GameObject = g;
            SerializedDefaults(c, 0);
            if (c is Transform)
            {
                Transform old = g.m_Transform, nt = (Transform)c;
                nt.m_LocalPosition = old.m_LocalPosition; nt.m_LocalRotation = old.m_LocalRotation; nt.m_LocalScale = old.m_LocalScale;
                nt.m_Parent = old.m_Parent; nt.m_Children = old.m_Children;
                foreach (Transform ch in nt.m_Children) ch.m_Parent = nt;
                if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
                g.components[g.components.IndexOf(old)] = nt;
                g.m_Transform = nt;
                old.m_Destroyed = true;
                return nt;
            }
            g.components.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                behaviours.Add(b);
                if (!g.m_Destroyed && g.activeInHierarchy) Wake(b);
            }
            return c;
        }

        static void Wake(Behaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; Message(b, "Awake"); }
            if (b.m_Enabled && !b.m_OnEnabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) { b.m_OnEnabled = true; Message(b, "OnEnable"); }
        }

        static void Sleep(Behaviour b)
        {
            if (b.m_OnEnabled) { b.m_OnEnabled = false; Message(b, "OnDisable"); }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) StopCoroutines(mb, c => true);
        }

        static void SerializedDefaults(object o, int depth)
        {
            // Nested serializable classes get their defaults only a few levels deep here, whereas
            // Unity keeps filling them in down to its serialization depth limit of 10.
            if (depth > 3) return;
            for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft))
                    {
                        object v = Activator.CreateInstance(ft, true);
                        SerializedDefaults(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !t.IsGenericType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && t.Assembly != typeof(object).Assembly;
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            if (b.gameObject == null || b.gameObject.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (value) Wake(b);
            else if (b.m_OnEnabled) { b.m_OnEnabled = false; Message(b, "OnDisable"); }
        }

        internal static void SetActive(GameObject g, bool value)
        {
            bool was = g.activeInHierarchy;
            g.m_ActiveSelf = value;
            ActiveChanged(g, was);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.m_Destroyed || was == g.activeInHierarchy) return;
            bool now = !was;
            foreach (GameObject o in Subtree(g, true, true))
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToArray())
                    if (now) Wake(b); else Sleep(b);
        }

        /// <summary>g and its descendants, parents first; activeOnly skips subtrees whose own activeSelf is false (but for g itself when withRoot: the object just deactivated).</summary>
        internal static IEnumerable<GameObject> Subtree(GameObject g, bool activeOnly, bool withRoot = false)
        {
            if (activeOnly && !g.m_ActiveSelf && !withRoot) yield break;
            yield return g;
            foreach (Transform c in g.transform.m_Children.ToArray())
                foreach (GameObject o in Subtree(c.gameObject, activeOnly)) yield return o;
        }

        internal static IEnumerable<Component> InChildren(GameObject g, Type t, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return Enumerable.Empty<Component>();
            return Subtree(g, !includeInactive).SelectMany(o => o.components).Where(c => t.IsInstanceOfType(c) && !c.m_Destroyed);
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type t)
        {
            foreach (GameObject g in Objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components)
                    if (t.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in Objects)
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.parent; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!rooted || t.parent == null)) return g;
            }
            return null;
        }

        // ---------------- destroy ----------------

        internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (GameObject x in Subtree(g, false).Reverse().ToArray())
                {
                    foreach (Component c in x.components.ToArray()) DestroyComponent(c, x.activeInHierarchy);
                    x.m_Destroyed = true;
                    Objects.Remove(x);
                }
                if (g.transform.m_Parent != null) g.transform.m_Parent.m_Children.Remove(g.transform);
                return;
            }
            Component comp = o as Component;
            // A Transform passed here is removed like any other component; Unity refuses to
            // destroy a Transform on its own and logs an error instead.
            if (comp != null) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); return; }
            o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (active) Sleep(b);
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
                if (b.m_Awoken) Message(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.m_Destroyed = true;
        }

        // ---------------- coroutines and Invoke ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Owner == (object)owner && which(c)) { c.Done = true; coroutines.Remove(c); }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done || c.Owner.m_Destroyed) { coroutines.Remove(c); continue; }
                if (c.Stamp == Time.frameCount) continue;
                if (c.Waiting is WaitForSeconds && Time.time < c.WaitUntil - 1e-4f) continue;
                if (c.Waiting is Coroutine && !((Coroutine)c.Waiting).Done) continue;
                if (c.Waiting is WWW && !((WWW)c.Waiting).isDone) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.Stamp = Time.frameCount;
            c.Waiting = null;
            while (c.Stack.Count > 0)
            {
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.Stack.Clear(); }
                if (c.Done) return;
                if (!more) { if (c.Stack.Count > 0) c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is Coroutine)) { c.Stack.Push((IEnumerator)y); continue; }
                c.Waiting = y;
                if (y is WaitForSeconds) c.WaitUntil = Time.time + ((WaitForSeconds)y).Seconds;
                return;
            }
            c.Done = true;
            coroutines.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.Owner.m_Destroyed) { invokes.Remove(i); continue; }
                if (i.Time > Time.time + 1e-4f || !invokes.Contains(i)) continue;
                if (i.Rate >= 0) i.Time += Mathf.Max(i.Rate, Time.fixedDeltaTime); else invokes.Remove(i);
                // When the named method is missing, Call returns null and nothing is logged,
                // unlike Unity's Invoke, which logs an error saying the method couldn't be called.
                Call(i.Owner, i.Method, null);
            }
        }

        // ---------------- Instantiate ----------------

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            var map = new Dictionary<object, object>(new RefEq());
            GameObject root = Shell(srcRoot, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = srcRoot.name + "(Clone)";
            Transform rt = root.transform;
            if (position.HasValue) { rt.m_LocalPosition = position.Value; rt.m_LocalRotation = rotation.Value; }
            else { rt.m_LocalPosition = srcRoot.transform.position; rt.m_LocalRotation = srcRoot.transform.rotation; }
            if (parent != null)
            {
                if (position.HasValue || worldPositionStays) { Vector3 p = rt.m_LocalPosition; Quaternion q = rt.m_LocalRotation; SetParentRaw(rt, parent); rt.position = p; rt.rotation = q; }
                else { SetParentRaw(rt, parent); rt.m_LocalPosition = srcRoot.transform.m_LocalPosition; rt.m_LocalRotation = srcRoot.transform.m_LocalRotation; }
            }
            foreach (GameObject g in Subtree(root, false))
            {
                Objects.Add(g);
                behaviours.AddRange(g.components.OfType<Behaviour>());
            }
            if (root.activeInHierarchy)
                foreach (GameObject g in Subtree(root, true))
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) Wake(b);
            return original is GameObject ? (Object)root : (Object)map[original];
        }

        static void SetParentRaw(Transform t, Transform parent)
        {
            t.m_Parent = parent;
            parent.m_Children.Add(t);
        }

        static GameObject Shell(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            dst.components.Clear();
            foreach (Component c in src.components)
            {
                if (c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = dst;
                dst.components.Add(n);
                if (c == src.transform) dst.m_Transform = (Transform)n;
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject cc = Shell(child.gameObject, map);
                SetParentRaw(cc.transform, dst.transform);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    bool skip;
                    object v = CopyValue(f.GetValue(src), map, depth, out skip);
                    if (!skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, out bool skip)
        {
            skip = false;
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 6) { skip = true; return null; }
            // Delegates held in public or SerializeField fields are copied and retargeted to the
            // clone here; Unity does not serialize delegates, so the clone's field keeps whatever
            // its constructor set.
            if (v is Delegate) return Retarget((Delegate)v, map);
            if (t.IsArray)
            {
                Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { bool s; n.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out s), i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v, n = (IList)Activator.CreateInstance(t);
                foreach (object x in l) { bool s; n.Add(CopyValue(x, map, depth + 1, out s)); }
                return n;
            }
            if (v is UnityEventBase || IsSerializableClass(t))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            skip = true;
            return null;
        }

        static Delegate Retarget(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                object target;
                Delegate n = one.Target != null && map.TryGetValue(one.Target, out target)
                    ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one;
                result = Delegate.Combine(result, n);
            }
            return result;
        }

        class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
