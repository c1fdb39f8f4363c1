// Stand-in for DOTween (DG.Tweening): tweens interpolate on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> s_Running = new List<Tween>();
        readonly Component m_Target;
        readonly float m_Duration;
        readonly Action<float> m_Apply;
        float m_Elapsed;
        /// <summary>
        /// New tweens ease linearly in this stub, unlike DOTween, whose default ease is OutQuad;
        /// only Linear and OutBack exist here.
        /// </summary>
        Ease m_Ease = Ease.Linear;
        int m_Loops = 1, m_Done;
        LoopType m_LoopType;
        TweenCallback m_OnComplete;
        bool m_Killed;

        static Tween()
        {
            Engine.onTick += dt => { foreach (var t in s_Running.ToArray()) t.Tick(dt); };
        }

        internal Tween(Component target, float duration, Action<float> apply)
        {
            m_Target = target;
            m_Duration = Math.Max(duration, 1e-4f);
            m_Apply = apply;
            s_Running.Add(this);
        }

        public Tween SetEase(Ease ease) { m_Ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { m_Loops = loops; m_LoopType = loopType; return this; }
        public Tween OnComplete(TweenCallback action) { m_OnComplete = action; return this; }

        internal static void Kill(Component target)
        {
            foreach (var t in s_Running.ToArray()) if (t.m_Target == target) t.Stop();
        }

        void Stop()
        {
            m_Killed = true;
            s_Running.Remove(this);
        }

        void Tick(float dt)
        {
            if (m_Killed) return;
            if (m_Target.gameObject.destroyed)
            {
                Stop();
                return;
            }
            m_Elapsed += dt;
            while (m_Elapsed >= m_Duration && (m_Loops < 0 || m_Done + 1 < m_Loops))
            {
                m_Elapsed -= m_Duration;
                m_Done++;
            }
            float t = Math.Min(1f, m_Elapsed / m_Duration);
            if (m_LoopType == LoopType.Yoyo && m_Done % 2 == 1) t = 1f - t;
            m_Apply(m_Ease == Ease.Linear ? t : OutBack(t));
            if (m_Elapsed >= m_Duration)
            {
                Stop();
                m_OnComplete?.Invoke();
            }
        }

        static float OutBack(float t)
        {
            const float s = 1.70158f;
            t -= 1f;
            return t * t * ((s + 1f) * t + s) + 1f;
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOKill(this Component target) { Tween.Kill(target); }

        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            var from = t.localScale;
            return new Tween(t, duration, k => t.localScale = Lerp(from, end, k));
        }

        public static Tween DOMove(this Transform t, Vector3 end, float duration)
        {
            var from = t.position;
            return new Tween(t, duration, k => t.position = Lerp(from, end, k));
        }

        public static Tween DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            var from = t.localPosition;
            return new Tween(t, duration, k => t.localPosition = Lerp(from, end, k));
        }

        public static Tween DOFade(this Text text, float alpha, float duration)
        {
            float from = text.color.a;
            return new Tween(text, duration, k => text.color = new Color(text.color.r, text.color.g, text.color.b, from + (alpha - from) * k));
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return a + (b - a) * k;
        }
    }
}
