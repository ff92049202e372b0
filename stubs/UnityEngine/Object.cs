// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform, RectTransform):
// a plain in-memory scene graph with Unity's null rule and Instantiate copying a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = string.Empty;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            // For a child object, this stub marks the root of the hierarchy as kept across loads,
            // while Unity only applies DontDestroyOnLoad to root GameObjects and warns and does
            // nothing for others.
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) result.Add(go as T);
                foreach (Component c in go.m_components) if (c is T && !c.m_destroyed) result.Add(c as T);
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        internal bool m_asset;
        /// <summary>
        /// Any string can be stored here, while Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            Engine.Register(this);
            foreach (Type type in components) if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_activeSelf && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!was && activeInHierarchy) Engine.Awaken(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { req.m_Type0, req.m_Type1 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            if (c is RectTransform && !(m_components[0] is RectTransform))
            {
                Transform old = transform;
                RectTransform rt = (RectTransform)c;
                rt.m_parent = old.m_parent; rt.m_children = old.m_children;
                rt.m_localPosition = old.m_localPosition; rt.m_localRotation = old.m_localRotation; rt.m_localScale = old.m_localScale;
                foreach (Transform child in rt.m_children) child.m_parent = rt;
                if (rt.m_parent != null) rt.m_parent.m_children[rt.m_parent.m_children.IndexOf(old)] = rt;
                m_components[0] = rt;
                return rt;
            }
            m_components.Add(c);
            if (!m_asset && !Engine.Loading && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components) if (c is T && !c.m_destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.m_children.ToArray()) Collect(child, includeInactive, list);
        }

        /// <summary>
        /// Ancestors are searched whether or not they are active, while Unity's parameterless
        /// GetComponentInParent only finds components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();
        [SerializeField] internal Vector3 m_localPosition;
        [SerializeField] internal Quaternion m_localRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            // Only the world position and rotation are restored, and localScale is left as it was,
            // so the world scale changes under a parent with a different scale, while Unity also
            // adjusts the scale when the world position stays.
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) Engine.Awaken(gameObject);
            else if (wasActive && !isActive) Engine.Deactivate(gameObject);
        }

        Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPosition) + m_parent.position; }
            set
            {
                if (m_parent == null) { m_localPosition = value; return; }
                Vector3 s = m_parent.lossyScale, v = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                m_localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_sizeDelta = new Vector2(100, 100);
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        /// <summary>
        /// The size comes from sizeDelta alone, centred on the local origin, which matches Unity
        /// only when the anchors coincide and the pivot is (0.5, 0.5), since Unity's rect also
        /// depends on anchors and pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-m_sizeDelta.x / 2, -m_sizeDelta.y / 2, m_sizeDelta.x, m_sizeDelta.y); } }
        public Vector2 anchoredPosition
        {
            // The local x and y are returned directly, while Unity measures anchoredPosition from
            // the anchor reference point, so the two agree only for centred anchors.
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy) Engine.SetEnabled((MonoBehaviour)this, value);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started, m_onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_stopped = true; }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_resumeFrame;
        internal bool m_done, m_stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
