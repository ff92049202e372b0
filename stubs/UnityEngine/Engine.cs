// Stand-in for the Unity player itself: the player loop (Awake, OnEnable, Start, Update, coroutines, Invoke,
// LateUpdate, OnDisable, OnDestroy), scene loading by build index and the Resources prefabs. The host program
// (example/) registers the scenes and prefabs, which are built in code since Unity's assets are not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 0.02f;
        public static event Action onFrame;
        public static event Action onReset;

        static List<GameObject> s_objects = new List<GameObject>();
        static List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        static List<KeyValuePair<int, SceneManagement.LoadSceneMode>> s_pendingLoads = new List<KeyValuePair<int, SceneManagement.LoadSceneMode>>();
        static List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<Invocation> s_invokes = new List<Invocation>();
        static List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static int s_loading, s_buildingAsset;
        static List<string> s_loadedScenes = new List<string>();

        class Invocation { public MonoBehaviour owner; public string method; public float time, rate; }

        internal static bool Loading { get { return s_loading > 0; } }
        internal static bool Building { get { return s_loading > 0 || s_buildingAsset > 0; } }
        public static IList<string> loadedScenes { get { return s_loadedScenes.AsReadOnly(); } }
        public static bool hasQuit { get { return Application.hasQuit; } }

        public static void AddScene(string name, Action build) { s_scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static GameObject AddPrefab(string resourcePath, Func<GameObject> build)
        {
            s_buildingAsset++;
            try
            {
                GameObject prefab = build();
                s_resources[resourcePath] = prefab;
                return prefab;
            }
            finally { s_buildingAsset--; }
        }

        internal static Object LoadResource(string path)
        {
            Object o;
            return s_resources.TryGetValue(path, out o) ? o : null;
        }

        internal static void Register(GameObject go)
        {
            if (s_buildingAsset > 0) go.m_asset = true;
            else s_objects.Add(go);
        }

        public static GameObject[] GetRootObjects()
        {
            return s_objects.FindAll(go => go.transform.parent == null).ToArray();
        }

        internal static List<GameObject> LiveObjects() { return new List<GameObject>(s_objects); }

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + "/" + name + "/" + argCount;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 || n == argCount) { found = m; if (n == argCount) break; }
                }
            }
            s_methods[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        public static void SendMessageToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Call(b, method, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken) list.Add((MonoBehaviour)c);
            return list;
        }

        // ---- activation ----

        internal static void Awaken(GameObject root)
        {
            if (root.m_asset || s_loading > 0) return;
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                foreach (Component c in t.gameObject.m_components.ToArray()) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.m_destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.m_onEnabled && !b.m_destroyed) { b.m_onEnabled = true; Call(b, "OnEnable"); }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
                foreach (Component c in t.gameObject.m_components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null) continue;
                    StopCoroutines(b);
                    if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable"); }
                }
        }

        internal static void SetEnabled(MonoBehaviour b, bool value)
        {
            if (value) Awaken(b);
            else if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable"); }
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            s_loading++;
            GameObject copy;
            try
            {
                copy = CloneObject(source, map);
                foreach (KeyValuePair<object, object> pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            finally { s_loading--; }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Awaken(copy);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = copy;
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        Events.UnityEventBase own = (Events.UnityEventBase)f.GetValue(to), source = (Events.UnityEventBase)f.GetValue(from);
                        if (own != null && source != null) own.CopyPersistent(source, map);
                        continue;
                    }
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            // Anything other than a Unity object, array or generic list is returned as the same
            // reference, so a copy shares plain class instances with its source. Unity's
            // serializer gives each copy its own instances of serializable class fields.
            return value;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
                return;
            }
            Transform[] all = go.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.m_components.ToArray()) DestroyComponent(c);
            foreach (Transform t in all) { t.gameObject.m_destroyed = true; s_objects.Remove(t.gameObject); }
            if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                StopCoroutines(b);
                CancelInvoke(b, null);
                if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable"); }
                if (b.m_awoken) Call(b, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The owner's activity is not checked: the routine runs to its first yield even on an
            // inactive object, where Unity logs an error and does not start it. Step then stops it
            // at its next turn.
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_stack.Push(routine);
            Advance(c);
            if (!c.m_done) s_coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines) if (c.m_owner == (object)owner) c.m_stopped = true;
        }

        static void Advance(Coroutine c)
        {
            c.m_wait = null;
            while (c.m_stack.Count > 0)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
                if (!more) { c.m_stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator) { c.m_stack.Push((IEnumerator)current); continue; }
                // Any value other than WaitForSeconds, WWW, AsyncOperation or Coroutine, null
                // included, waits one frame. Unity resumes WaitForEndOfFrame at the end of the
                // current frame and WaitForFixedUpdate after the next physics step.
                c.m_wait = current is WaitForSeconds ? (object)(Time.time + ((WaitForSeconds)current).m_seconds) : current;
                c.m_resumeFrame = Time.frameCount + 1;
                return;
            }
            c.m_done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_wait is float) return Time.time >= (float)c.m_wait;
            if (c.m_wait is WWW) return ((WWW)c.m_wait).WaitDone();
            if (c.m_wait is AsyncOperation) return ((AsyncOperation)c.m_wait).isDone;
            if (c.m_wait is Coroutine) return ((Coroutine)c.m_wait).m_done || ((Coroutine)c.m_wait).m_stopped;
            return Time.frameCount >= c.m_resumeFrame;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        // ---- scenes ----

        internal static void QueueLoad(int index, SceneManagement.LoadSceneMode mode, AsyncOperation op)
        {
            if (index < 0 || index >= s_scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            s_pendingLoads.Add(new KeyValuePair<int, SceneManagement.LoadSceneMode>(index, mode));
            if (op != null) s_pendingOps.Add(op);
        }

        static void LoadPending()
        {
            List<KeyValuePair<int, SceneManagement.LoadSceneMode>> loads = new List<KeyValuePair<int, SceneManagement.LoadSceneMode>>(s_pendingLoads);
            List<AsyncOperation> ops = new List<AsyncOperation>(s_pendingOps);
            s_pendingLoads.Clear();
            s_pendingOps.Clear();
            foreach (KeyValuePair<int, SceneManagement.LoadSceneMode> load in loads)
            {
                if (load.Value == SceneManagement.LoadSceneMode.Single)
                {
                    foreach (GameObject root in GetRootObjects()) if (!root.m_dontDestroy) DestroyNow(root);
                    s_loadedScenes.Clear();
                }
                int before = s_objects.Count;
                s_loading++;
                try { s_scenes[load.Key].Value(); }
                catch (Exception e) { Debug.LogException(e); }
                finally { s_loading--; }
                s_loadedScenes.Add(s_scenes[load.Key].Key);
                foreach (GameObject go in s_objects.GetRange(before, s_objects.Count - before).ToArray())
                    if (go.transform.parent == null && !go.m_destroyed) Awaken(go);
            }
            foreach (AsyncOperation op in ops) op.isDone = true;
        }

        // ---- the loop ----

        public static void Step()
        {
            Time.Advance(frameTime);
            LoadPending();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.m_started && b.isActiveAndEnabled) { b.m_started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_stopped || c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) c.m_stopped = true;
                else if (Ready(c)) Advance(c);
            }
            s_coroutines.RemoveAll(c => c.m_done || c.m_stopped);
            foreach (Invocation i in s_invokes.ToArray())
            {
                if (i.owner.m_destroyed) { s_invokes.Remove(i); continue; }
                if (Time.time < i.time) continue;
                if (i.rate < 0) s_invokes.Remove(i); else i.time += Math.Max(i.rate, frameTime);
                Call(i.owner, i.method);
            }
            if (onFrame != null) onFrame();
            foreach (MonoBehaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
                if (Time.time >= d.Value) { s_destroyQueue.Remove(d); if (!d.Key.m_destroyed) DestroyNow(d.Key); }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - frameTime * 0.5f && !hasQuit; t += frameTime) Step();
        }

        public static void Reset()
        {
            foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
            s_objects.Clear(); s_scenes.Clear(); s_resources.Clear(); s_pendingLoads.Clear(); s_pendingOps.Clear();
            s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear(); s_loadedScenes.Clear();
            s_loading = s_buildingAsset = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Application.Reset();
            if (onReset != null) onReset();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only 0 or 1 here, while Unity reports values in between as the scene loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public static class Resources
    {
        static Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();

        public static Object Load(string path) { return Engine.LoadResource(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                Sprite s;
                // Any path gives a sprite, made and cached on first request, even where no art
                // exists; Unity returns null when nothing is found at the path.
                if (!s_sprites.TryGetValue(path, out s)) s_sprites[path] = s = new Sprite { name = path };
                return s as T;
            }
            return Engine.LoadResource(path) as T;
        }
    }

    /// <summary>Blank placeholder art: a sprite is only its name here.</summary>
    public sealed class Sprite : Object { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Engine.QueueLoad(sceneBuildIndex, mode, null); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueLoad(sceneBuildIndex, mode, op);
            return op;
        }
    }
}
