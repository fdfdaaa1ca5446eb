// Stand-in for the Unity engine's player loop, the part the host drives: it keeps the live objects, calls the
// scripts' messages in Unity's order each frame (Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate),
// destroys at the end of the frame and delivers the collisions and triggers the host reports (and the trigger exits of
// colliders that go while inside).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static partial class Engine {
        internal sealed class Invocation {
            public readonly string method; public float at; public readonly float repeat;
            public Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static int deferDepth;
        static float fixedAccumulator;

        // Raised once a frame after the scripts ran (tween and coroutine libraries hook here).
        public static event Action Tick;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
        internal static void Register(GameObject go) => objects.Add(go);

        // While building a scene or a prefab the scene's fields are set before any Awake, as Unity loads them.
        public static IDisposable Loading() { deferDepth++; return new EndLoading(); }
        sealed class EndLoading : IDisposable {
            bool done;
            public void Dispose() { if (done) return; done = true; if (--deferDepth == 0) Flush(); }
        }
        static void Flush() {
            foreach (var mb in pendingAwake.ToList())
                if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        // Marks a built object (and its children) as a prefab: kept out of the scene, only copied by Instantiate.
        public static T MakePrefab<T>(T obj) where T : Object {
            var go = obj as GameObject ?? (obj as Component).gameObject;
            foreach (var t in go.transform.SelfAndDescendants()) t.gameObject.isPrefab = true;
            return obj;
        }

        internal static void Added(Component c) {
            if (c is not MonoBehaviour mb) return;
            if (deferDepth > 0 || !c.gameObject.activeInHierarchy) { pendingAwake.Add(mb); return; }
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb) {
            if (mb.awoken || mb.destroyed) return;
            pendingAwake.Remove(mb);
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabledFlag && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active) {
            var list = go.transform.SelfAndDescendants().Where(t => t.gameObject.activeSelfFlag).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in list) {
                if (mb.destroyed) continue;
                if (active) {
                    if (!mb.awoken) { if (deferDepth == 0) Wake(mb); }
                    else if (mb.enabledFlag) Send(mb, "OnEnable");
                } else if (mb.awoken) {
                    foreach (var co in mb.coroutines.ToList()) co.Stop();
                    if (mb.enabledFlag) Send(mb, "OnDisable");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type type, string name) {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a script message by name, as Unity does; an exception is logged and the frame goes on.
        public static bool Send(Component c, string message, params object[] args) {
            var m = Method(c.GetType(), message);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        internal static object Call(Component c, string message) {
            var m = Method(c.GetType(), message);
            if (m == null) { Debug.LogError("Trying to call method " + message + " on " + c.name + " which does not exist"); return null; }
            return m.Invoke(c, null);
        }

        static IEnumerable<MonoBehaviour> Running() => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken && !m.destroyed).ToList();

        // One frame of the player loop.
        public static void Step(float seconds) {
            Time.Advance(seconds);
            SceneManagement.SceneManager.LoadPending();
            foreach (var mb in Running()) if (!mb.started && mb.enabledFlag && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            fixedAccumulator += Time.deltaTime;
            // No cap like Unity's Time.maximumDeltaTime limits the catch-up: a long step runs
            // every fixed step it spans.
            while (fixedAccumulator >= Time.fixedDeltaTime) {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var mb in Running()) if (mb.enabledFlag && mb.started && !mb.destroyed) Send(mb, "FixedUpdate");
                TriggerExits();
            }
            foreach (var mb in Running()) if (mb.enabledFlag && mb.started && !mb.destroyed) Send(mb, "Update");
            foreach (var mb in Running()) {
                foreach (var co in mb.coroutines.ToList()) co.Advance();
                foreach (var inv in mb.invokes.Where(i => Time.time >= i.at).ToList()) {
                    if (inv.repeat > 0f) inv.at += inv.repeat; else mb.invokes.Remove(inv);
                    if (!mb.destroyed) Send(mb, inv.method);
                }
            }
            foreach (var mb in Running()) if (mb.enabledFlag && mb.started && !mb.destroyed) Send(mb, "LateUpdate");
            Tick?.Invoke();
            foreach (var d in toDestroy.Where(d => Time.time >= d.at).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
        }

        // Runs frames for the given seconds of real time at 50 frames a second.
        public static void Run(float seconds) {
            for (float t = 0f; t < seconds - 1e-4f; t += 0.02f) Step(0.02f);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => toDestroy.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                if (go.activeInHierarchy) {
                    foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.awoken && m.enabledFlag && m.gameObject.activeInHierarchy)) Send(mb, "OnDisable");
                }
                foreach (var t in go.transform.SelfAndDescendants().ToList()) {
                    foreach (var c in t.gameObject.components.ToList()) {
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                        c.destroyed = true;
                        if (c is MonoBehaviour m2) { m2.coroutines.Clear(); m2.invokes.Clear(); }
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            } else if (obj is Component c) {
                if (c is MonoBehaviour mb) {
                    if (mb.awoken && mb.enabledFlag && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    mb.coroutines.Clear(); mb.invokes.Clear();
                }
                // Even a Transform is marked and removed here; Unity refuses to destroy a
                // Transform and logs an error.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            } else obj.destroyed = true;
        }

        // A scene change destroys every object not kept with DontDestroyOnLoad.
        internal static void UnloadScene() {
            foreach (var go in Live().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            toDestroy.RemoveAll(d => d.obj.destroyed);
        }

        // Instantiate: copies the object's hierarchy and components; references into the copied hierarchy are remapped.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent) {
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            using (Loading()) {
                copy = CopyTree(srcGo.transform, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component sc && sc is not Transform) CopyFields(sc, (Component)pair.Value, map);
                copy.name = srcGo.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(Transform src, Dictionary<object, object> map) {
            var go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            go.activeSelfFlag = src.gameObject.activeSelfFlag;
            go.transform.localPosition = src.localPosition; go.transform.localRotation = src.localRotation; go.transform.localScale = src.localScale;
            map[src.gameObject] = go; map[src] = go.transform;
            foreach (var c in src.gameObject.components.Where(c => c is not Transform)) {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.children) CopyTree(child, map).transform.SetParent(go.transform, false);
            foreach (var c in go.components) if (c is not Transform) Added(c);
            return go;
        }

        // What the engine's serialization gives a new script's serialized fields that hold nothing: empty strings,
        // arrays and lists rather than null.
        internal static void SerializedDefaults(Component c) {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Only strings, arrays and lists are filled; Unity also gives a null field of
                    // a [Serializable] class a new instance.
                    if (!Serialized(f, false) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        static bool Serialized(FieldInfo f, bool engineType) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engineType || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map) {
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engineType)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth) {
            // A null stays null in the copy, where Unity gives a null field of a [Serializable]
            // class a new instance; past depth 8 the original object is shared, not copied, where
            // Unity's serializer goes no deeper than 10 levels.
            if (v == null || depth > 8) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            // Delegates are passed on by reference, so the clone calls the same targets; Unity
            // does not serialize delegate fields, so its clone keeps what its constructor set.
            if (type.IsPrimitive || v is string || type.IsEnum || v is Delegate) return v;
            if (v is Array a) {
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var nl = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in (System.Collections.IList)v) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            // An object of a class without [Serializable] is shared by original and clone; Unity
            // does not serialize it, leaving the clone's field as its constructor set it.
            if (type.IsValueType || type.GetCustomAttribute<SerializableAttribute>() == null) return v;
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // The physics engine's reports, delivered by the host: a collision between two colliders. Disabled colliders
        // and inactive objects take part in none.
        public static void Collide(Collider2D a, Collider2D b, Vector2 point, Vector2 relativeVelocity, string message = "OnCollisionEnter2D") {
            if (!InPhysics(a) || !InPhysics(b)) return;
            // Only the colliders' own objects are told; Unity also tells the object holding the
            // attached Rigidbody2D when that is another one.
            SendAll(a.gameObject, message, new Collision2D(b, a, point, relativeVelocity));
            SendAll(b.gameObject, message, new Collision2D(a, b, point, -relativeVelocity));
        }
        // A trigger overlap (OnTriggerEnter2D / OnTriggerExit2D): each side is told of the other collider.
        public static void Trigger(Collider2D a, Collider2D b, string message = "OnTriggerEnter2D") {
            if (!InPhysics(a) || !InPhysics(b)) return;
            overlaps.RemoveAll(o => (o.a == a && o.b == b) || (o.a == b && o.b == a));
            if (message == "OnTriggerEnter2D") overlaps.Add((a, b));
            SendAll(a.gameObject, message, b);
            SendAll(b.gameObject, message, a);
        }
        static bool InPhysics(Collider2D c) => c && c.isActiveAndEnabled;

        // Overlaps entered and not left: a collider destroyed, disabled or deactivated inside a trigger leaves it at the
        // next physics step, and the sides still there are sent OnTriggerExit2D.
        static readonly List<(Collider2D a, Collider2D b)> overlaps = new List<(Collider2D, Collider2D)>();
        /// <summary>
        /// No OnTriggerStay2D is ever sent for a lasting overlap, while Unity sends it each physics
        /// step.
        /// </summary>
        static void TriggerExits() {
            foreach (var (a, b) in overlaps.Where(o => !InPhysics(o.a) || !InPhysics(o.b)).ToList()) {
                overlaps.Remove((a, b));
                SendAll(a.gameObject, "OnTriggerExit2D", b);
                SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
        }
        static void SendAll(GameObject go, string message, object arg) {
            if (!go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken && !mb.destroyed) Send(mb, message, arg);
        }
    }
}
