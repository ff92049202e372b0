// Stand-in for DOTween (DG.Tweening): frame-driven tweens, sequences and the shortcut extensions the game calls.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>Base of every tween: timing, delay, callbacks, kill.</summary>
    public abstract class Tween
    {
        internal const float k_Epsilon = 1e-5f;
        public float timeScale = 1f;
        internal object m_target;
        internal float m_delay, m_waited;
        internal bool m_unscaled, m_autoKill = true, m_alive = true, m_playing = true, m_completedOnce;
        internal Sequence m_owner;
        internal TweenCallback m_onComplete;

        internal Tween(object target)
        {
            m_target = target;
            TweenManager.s_tweens.Add(this);
        }

        public abstract float Duration(bool includeLoops = true);

        public void Pause() { m_playing = false; }

        /// <summary>Stops the tween; with complete, jumps to the end and fires OnComplete first.</summary>
        public void Kill(bool complete = false)
        {
            if (!m_alive || m_owner != null) return;
            m_alive = false;
            if (complete)
            {
                GotoEnd();
                FireComplete();
            }
        }

        internal bool TargetGone { get { return m_target is UnityEngine.Object o && o == null; } }

        internal void FireComplete()
        {
            m_completedOnce = true;
            if (m_onComplete != null) m_onComplete();
        }

        /// <summary>Called when a standalone tween reaches its end while playing.</summary>
        internal void Reached()
        {
            m_playing = false;
            if (m_autoKill) m_alive = false;
            FireComplete();
        }

        /// <summary>One frame for a standalone (not nested) tween.</summary>
        internal void Tick()
        {
            if (!m_playing) return;
            if (TargetGone) { m_alive = false; return; }
            float dt = (m_unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
            if (m_waited < m_delay)
            {
                m_waited += dt;
                if (m_waited < m_delay - k_Epsilon) return;
                dt = System.Math.Max(0f, m_waited - m_delay);
                m_waited = m_delay;
            }
            Advance(dt);
        }

        internal abstract void Advance(float dt);
        internal abstract void Goto(float position);
        internal abstract void GotoEnd();

        internal static float Lerp(float a, float b, float t) { return t >= 1f ? b : a + (b - a) * t; }
        internal static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
    }

    /// <summary>A single tween: reads its start when it starts (after the delay), then applies eased progress.</summary>
    public class Tweener : Tween
    {
        float m_duration, m_position;
        bool m_started;
        readonly System.Func<System.Action<float>> m_begin;
        System.Action<float> m_apply;

        internal Tweener(object target, float duration, System.Func<System.Action<float>> begin) : base(target)
        {
            m_duration = duration;
            m_begin = begin;
        }

        /// <summary>
        /// includeLoops is ignored in this stub, which has no loops; DOTween counts loops in the
        /// duration when it is true.
        /// </summary>
        public override float Duration(bool includeLoops = true) { return m_duration; }

        internal override void Advance(float dt)
        {
            m_position += dt;
            if (m_position >= m_duration - k_Epsilon) { GotoEnd(); Reached(); }
            else Goto(m_position);
        }

        internal override void Goto(float position)
        {
            if (!m_started) { m_started = true; m_apply = m_begin(); }
            float t = m_duration <= 0f ? 1f : Clamp(position / m_duration, 0f, 1f);
            if (m_apply != null) m_apply(t * (2f - t)); // OutQuad, DOTween's default ease
        }

        internal override void GotoEnd() { m_position = m_duration; Goto(m_duration); }
    }

    /// <summary>Places tweens on its own timeline and drives them by its position.</summary>
    public class Sequence : Tween
    {
        struct Item { public float start; public Tween tween; }
        readonly List<Item> m_items = new List<Item>();
        float m_position, m_end, m_lastStart;
        int m_direction = 1;

        internal Sequence() : base(null) { }

        public override float Duration(bool includeLoops = true) { return m_end; }

        public Sequence Append(Tween t) { return Insert(m_end, t); }
        public Sequence Join(Tween t) { return Insert(m_lastStart, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.m_owner != null) return this;
            TweenManager.s_tweens.Remove(t);
            t.m_owner = this;
            m_items.Add(new Item { start = atPosition, tween = t });
            m_lastStart = atPosition;
            m_end = System.Math.Max(m_end, atPosition + t.m_delay + t.Duration());
            return this;
        }

        public void PlayForward() { m_direction = 1; m_playing = true; }
        public void PlayBackwards() { m_direction = -1; m_playing = true; }

        internal override void Advance(float dt)
        {
            float target = m_position + m_direction * dt;
            if (target > m_end - k_Epsilon) target = m_end;
            if (target < k_Epsilon) target = 0f;
            Goto(target);
            if (m_direction > 0 && m_position >= m_end) Reached();
            else if (m_direction < 0 && m_position <= 0f)
            {
                m_playing = false;
                if (m_autoKill) m_alive = false;
            }
        }

        /// <summary>Moves to a position, evaluating every child whose span was crossed.</summary>
        internal override void Goto(float position)
        {
            float from = m_position;
            m_position = Clamp(position, 0f, m_end);
            float lo = System.Math.Min(from, m_position), hi = System.Math.Max(from, m_position);
            bool forward = m_position >= from;
            for (int n = 0; n < m_items.Count; n++)
            {
                Item item = m_items[forward ? n : m_items.Count - 1 - n];
                Tween child = item.tween;
                float span = child.m_delay + child.Duration();
                if (hi < item.start || lo > item.start + span || child.TargetGone) continue;
                float local = Clamp(m_position - item.start - child.m_delay, 0f, child.Duration());
                child.Goto(local);
                if (forward && local >= child.Duration() && !child.m_completedOnce) child.FireComplete();
            }
        }

        internal override void GotoEnd() { Goto(m_end); }
    }

    /// <summary>The single driver: advances every live standalone tween once per engine frame.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.onFrame += Update;
            Engine.onReset += Clear;
        }

        static void Update()
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.m_alive || t.m_owner != null) continue;
                try { t.Tick(); }
                catch (System.Exception e) { t.m_alive = false; Debug.LogError(e.ToString()); }
            }
            s_tweens.RemoveAll(t => !t.m_alive);
        }

        static void Clear()
        {
            foreach (Tween t in s_tweens) t.m_alive = false;
            s_tweens.Clear();
        }

        internal static int Kill(object target, bool all, bool complete)
        {
            int count = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.m_alive || t.m_owner != null || (!all && !ReferenceEquals(t.m_target, target))) continue;
                t.Kill(complete);
                count++;
            }
            s_tweens.RemoveAll(t => !t.m_alive);
            return count;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration);
        }

        /// <summary>Reads the start when the tween starts, then moves the value to endValue; shortcuts name their target.</summary>
        internal static Tweener To(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a = getter();
                return t => setter(Tween.Lerp(a, endValue, t));
            });
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static int KillAll(bool complete = false) { return TweenManager.Kill(null, true, complete); }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener t = new Tweener(null, 0f, () => null);
            t.m_delay = delay;
            t.m_unscaled = ignoreTimeScale;
            t.m_onComplete = callback;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool unscaledDeltaTime) where T : Tween { t.m_unscaled = unscaledDeltaTime; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.m_autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills every standalone tween whose target is this component.</summary>
        public static int DOKill(this Component target, bool complete = false) { return TweenManager.Kill(target, false, complete); }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.fillAmount, a => target.fillAmount = a, endValue, duration);
        }

        public static Tweener DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration)
        {
            return DOTween.To(target, () => { float a; target.GetFloat(floatName, out a); return a; }, a => target.SetFloat(floatName, a), endValue, duration);
        }

        /// <summary>Damped oscillation of the scale along punch, back to the start scale at the end.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = System.Math.Max(2, (int)(vibrato * duration));
            float elastic = Tween.Clamp(elasticity, 0f, 1f);
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return t =>
                {
                    float k = (1f - t) * (float)System.Math.Sin(System.Math.PI * swings * t);
                    target.localScale = t >= 1f ? start : start + punch * (k < 0f ? k * elastic : k);
                };
            });
        }

        /// <summary>Random offsets of strength around the start scale (fading out if asked), back to it at the end.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return t =>
                {
                    if (t >= 1f) { target.localScale = start; return; }
                    float s = strength * (fadeOut ? 1f - t : 1f);
                    target.localScale = start + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * s;
                };
            });
        }

        /// <summary>Adds the rotation made since the last update to localRotation, so several can blend.</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 done = new Vector3(0f, 0f, 0f);
                return t =>
                {
                    Vector3 now = byValue * t;
                    Vector3 delta = now - done;
                    target.localRotation = target.localRotation * Quaternion.Euler(delta.x, delta.y, delta.z);
                    done = now;
                };
            });
        }
    }
}
