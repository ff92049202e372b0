// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the widgets keep their
// state and raise their events as Unity's do; nothing is drawn. EventSystem.Send is how the host delivers a tap.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners added while a scene or prefab is being built stand for the ones Unity's inspector saves: they are
    /// kept when the object is instantiated, pointed at the copy when their target is inside the copied hierarchy.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_calls = new List<Delegate>();
        internal List<Delegate> m_persistent = new List<Delegate>();

        protected void Add(Delegate call) { (Engine.Building ? m_persistent : m_calls).Add(call); }
        /// <summary>
        /// Unity's RemoveListener leaves persistent listeners in place, but this stub also removes
        /// the call from the persistent list.
        /// </summary>
        protected void Remove(Delegate call) { m_calls.Remove(call); m_persistent.Remove(call); }
        public void RemoveAllListeners() { m_calls.Clear(); }
        protected Delegate[] Calls() { List<Delegate> all = new List<Delegate>(m_persistent); all.AddRange(m_calls); return all.ToArray(); }

        internal void CopyPersistent(UnityEventBase from, Dictionary<object, object> map)
        {
            foreach (Delegate d in from.m_persistent)
            {
                object target;
                m_persistent.Add(d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction call in Calls()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public enum PointerEvent { Down, Up, Click }

    public enum EventTriggerType { PointerDown, PointerUp, PointerClick }

    /// <summary>Unity's EventTrigger: calls its entries' listeners for the pointer events they name.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(data); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
    }

    public class EventSystem : UIBehaviour
    {
        static PointerEventData s_pointer = new PointerEventData(null);
        static bool s_pressed;

        /// <summary>The CanvasGroups above the object: do they all block raycasts (and, if asked, allow interaction)?</summary>
        internal static bool GroupsAllow(GameObject go, bool interaction)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (interaction ? !g.interactable : !g.blocksRaycasts) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        /// <summary>
        /// Sends one pointer event at a screen position to the object as a tap would: to the first object from it
        /// upwards that handles the event; a down while pressed moves the pointer. It reaches only active objects whose CanvasGroups all block raycasts,
        /// and a Selectable only when it and its CanvasGroups are interactable. False when nothing took it.
        /// </summary>
        public static bool Send(GameObject target, PointerEvent kind, Vector2 position)
        {
            if (target == null || !target.activeInHierarchy || !GroupsAllow(target, false)) return false;
            if (kind == PointerEvent.Down && !s_pressed) { s_pointer = new PointerEventData(null); s_pointer.pressPosition = s_pointer.position = position; }
            s_pressed = kind == PointerEvent.Down;
            s_pointer.delta = position - s_pointer.position;
            s_pointer.position = position;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.isActiveAndEnabled) continue;
                    Selectable s = c as Selectable;
                    bool accepts = kind == PointerEvent.Down ? c is IPointerDownHandler : kind == PointerEvent.Up ? c is IPointerUpHandler : c is IPointerClickHandler;
                    if (!accepts) continue;
                    handled = true;
                    if (s != null && !s.IsInteractable()) continue;
                    try
                    {
                        if (kind == PointerEvent.Down) ((IPointerDownHandler)c).OnPointerDown(s_pointer);
                        else if (kind == PointerEvent.Up) ((IPointerUpHandler)c).OnPointerUp(s_pointer);
                        else ((IPointerClickHandler)c).OnPointerClick(s_pointer);
                    }
                    catch (Exception e) { Debug.LogException(e); }
                }
                if (handled) return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [NonSerialized] float m_fadeAlpha = 1f;
        [NonSerialized] Coroutine m_fade;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The alpha CrossFadeAlpha fades (Unity's CanvasRenderer alpha), apart from color.</summary>
        public float crossFadeAlpha { get { return m_fadeAlpha; } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (m_fade != null) StopCoroutine(m_fade);
            if (duration <= 0 || !isActiveAndEnabled) { m_fadeAlpha = alpha; return; }
            m_fade = StartCoroutine(Fade(alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(float alpha, float duration, bool ignoreTimeScale)
        {
            float from = m_fadeAlpha, t = 0;
            while (t < duration)
            {
                yield return null;
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                m_fadeAlpha = Mathf.Lerp(from, alpha, t / duration);
            }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public virtual bool IsInteractable() { return m_Interactable && EventSystem.GroupsAllow(gameObject, true); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The pointer data is ignored; Unity's Button also returns early for anything but a
            // left-button click.
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // Other members of the group are found by searching the toggle's root hierarchy,
                // inactive objects included, rather than by the registration Unity's ToggleGroup
                // keeps.
                if (group != null && value)
                    foreach (Toggle other in group.transform.root.GetComponentsInChildren<Toggle>(true))
                        if (other != this && other.group == group) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable() && (!m_IsOn || group == null || group.allowSwitchOff)) isOn = !isOn;
        }
    }

    /// <summary>Toggles in a group: turning one on turns the others off.</summary>
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
    }

    /// <summary>
    /// Unlike Unity's Slider, this implements no pointer or drag handlers, so EventSystem.Send
    /// never moves it; only setting value does.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        public RectTransform fillRect;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    /// <summary>
    /// This implements no pointer handlers, so a tap delivered through EventSystem.Send does
    /// nothing here, whereas Unity's InputField takes focus on a click.
    /// </summary>
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = string.Empty;
        public Graphic placeholder;
        public Text textComponent;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        protected TouchScreenKeyboard m_Keyboard;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// In Unity, a submit on a field that is not being edited starts editing, and onEndEdit
        /// fires only when editing ends; here it reports the current text to onEndEdit at once.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable()) onEndEdit.Invoke(m_Text);
        }
    }
}
