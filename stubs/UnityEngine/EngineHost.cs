// Stand-in for the Unity engine's player loop: the world of live objects, the messages sent to
// them by name, serialized-field defaults, Instantiate's deep copy, coroutines, Invoke, scene
// loading and the frame loop. The host (example/, tests) registers scenes and prefabs and calls
// Frame(); this is a plain engine, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> pending = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static int buildDepth;
        private static bool assetMode;
        private static string pendingScene;

        /// <summary>Exceptions thrown by the game's messages; like Unity, they are logged and play goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static int FrameCount { get; private set; }

        /// <summary>Destroys every object (OnDisable, OnDestroy) and starts an empty world.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.live && o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); pending.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            scenes.Clear(); resources.Clear(); Errors.Clear();
            pendingScene = null; buildDepth = 0; assetMode = false; FrameCount = 0;
            Time.Reset(); Application.targetFrameRate = -1; Input.Reset(); PlayerPrefs.Reset(); Random.Reset();
            LayerMask.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            UnityEngine.Purchasing.UnityPurchasing.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset();
        }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Builds a prefab: its objects never live; Resources.Load(path) returns it.</summary>
        public static GameObject Prefab(string path, Func<GameObject> build)
        {
            bool was = assetMode;
            assetMode = true;
            try { GameObject root = build(); resources[path] = root; return root; }
            finally { assetMode = was; }
        }

        public static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => o.live && !o.destroyed).ToList(); }

        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            RunStarts();
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                foreach (Rigidbody2D body in LiveComponents<Rigidbody2D>()) body.Step(Time.deltaTime);
            }
            Broadcast("Update");
            foreach (Invocation i in invokes.ToList())
                if (Ready(i.frame, i.time)) { invokes.Remove(i); if (i.owner) Send(i.owner, i.method); }
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && Ready(c.readyFrame, c.readyTime)) Step(c);
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            Input.EndFrame();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.EndFrame();
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene != null) LoadSceneNow();
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        private static void LoadSceneNow()
        {
            string name = pendingScene;
            pendingScene = null;
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject go in objects.Where(o => o.live && !o.keep && o.transform.parent == null).ToList()) DestroyNow(go);
            Build(scenes[index].Value);
            foreach (Behaviour b in LiveComponents<Behaviour>().Where(b => b.gameObject.transform.root.gameObject.keep && b.awoken))
                Send(b, "OnLevelWasLoaded", index);
        }

        /// <summary>Objects created inside build wake (Awake, OnEnable) only once it has returned.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth > 0) return;
            List<GameObject> woken = pending.ToList();
            pending.Clear();
            foreach (GameObject go in woken) go.live = true;
            foreach (GameObject go in woken) if (go.activeInHierarchy && !go.destroyed) WakeObject(go, false);
        }

        internal static void Register(GameObject go)
        {
            if (assetMode) { go.asset = true; return; }
            objects.Add(go);
            if (buildDepth > 0) pending.Add(go); else go.live = true;
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is Behaviour b && component.gameObject.live && component.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (!go.live || go.destroyed || before == go.activeInHierarchy) return;
            if (before) SleepObject(go); else WakeObject(go, true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.live || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Disable(b);
        }

        private static void WakeObject(GameObject go, bool children)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!b.destroyed) Wake(b);
            }
            if (children)
                foreach (Transform child in go.transform.children.ToList())
                    if (child.gameObject.activeSelf && go.activeInHierarchy) WakeObject(child.gameObject, true);
        }

        private static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy) { b.enableSent = true; Send(b, "OnEnable"); }
        }

        private static void SleepObject(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) Disable(b);
            StopCoroutines(c => c.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) SleepObject(child.gameObject);
        }

        private static void Disable(Behaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Send(b, "OnDisable");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component component)
            {
                if (component is Behaviour b) { Disable(b); if (b.awoken) Send(b, "OnDestroy"); }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                StopCoroutines(c => c.owner == obj);
                return;
            }
            GameObject go = (GameObject)obj;
            List<GameObject> tree = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
            if (go.live) SleepObject(go);
            foreach (GameObject g in tree)
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (b.awoken && go.live) Send(b, "OnDestroy");
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            go.transform.SetParent(null, true);
            StopCoroutines(c => c.owner.destroyed);
        }

        private static IEnumerable<T> LiveComponents<T>()
        {
            return LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
        }

        private static void RunStarts()
        {
            while (true)
            {
                List<Behaviour> waiting = LiveComponents<Behaviour>().Where(b => b.awoken && !b.started && b.enabled).ToList();
                if (waiting.Count == 0) return;
                foreach (Behaviour b in waiting)
                {
                    if (b.started || !b.enabled || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour b in LiveComponents<Behaviour>())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        /// <summary>Sends message to every live behaviour that has awoken, as Application.Quit does.</summary>
        internal static void BroadcastAll(string message, object argument)
        {
            foreach (Behaviour b in LiveComponents<Behaviour>()) if (b.awoken) Send(b, message, argument);
        }

        internal static void Send(Behaviour target, string message, object argument = null)
        {
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method == null) return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            if (messages.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            messages[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, frame = FrameCount + 1, time = Time.time + time });
        }

        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public int frame;
            public float time;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines) if (which(c)) c.done = true;
        }

        private static bool Ready(int frame, float time) { return FrameCount >= frame && Time.time >= time; }

        private static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            c.readyFrame = FrameCount + 1;
            c.readyTime = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        internal static T Instantiate<T>(T original, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                foreach (Transform t in source.transform.SelfAndDescendants())
                {
                    GameObject copy = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, layer = t.gameObject.layer };
                    copy.activeSelfState = t.gameObject.activeSelf;
                    map[t.gameObject] = copy;
                    if (t is RectTransform) copy.AddComponent<RectTransform>();
                    t.CopyTo(copy.transform);
                    map[t] = copy.transform;
                    if (t.parent != null && map.TryGetValue(t.parent, out Object parent)) copy.transform.SetParent((Transform)parent, false);
                    foreach (Component c in t.gameObject.components.Where(c => !(c is Transform)))
                    {
                        Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                        copy.Attach(cc);
                        if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                        map[c] = cc;
                    }
                }
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                clone = (GameObject)map[source];
                clone.name = source.name + "(Clone)";
                if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            });
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            object clone = Activator.CreateInstance(value.GetType(), true);
            if (value is UnityEventBase e) ((UnityEventBase)clone).CopyPersistent(e, target => map.TryGetValue(target, out Object m) ? m : target);
            else CopyFields(value, clone, map);
            return clone;
        }

        /// <summary>Unity's defaults: null serialized fields become empty arrays and lists, new
        /// serializable objects and events, and "" for strings.</summary>
        internal static void ApplyDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else
                {
                    object value = Activator.CreateInstance(t, true);
                    if (!(value is IList)) ApplyDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine";
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsGenericType
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }
    }
}
