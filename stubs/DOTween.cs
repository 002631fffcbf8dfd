// Stand-in for DOTween (DG.Tweening): the called members, interpolating their values each frame of UnityPlayer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Of DOTween's eases only Linear and OutBack are modelled; any other value, Unset included,
    /// gets the out-quad curve 1-(1-t)², which is DOTween's default ease.
    /// </summary>
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }
    public enum Ease { Unset, Linear, OutBack }

    public class Tween
    {
        internal float m_Duration, m_Position;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease;
        internal bool m_AutoKill = true, m_Playing = true, m_RealTime, m_Started, m_InSequence;
        internal TweenCallback m_OnStepComplete;
        internal Action m_Start;
        internal Action<float> m_Set;

        internal Tween()
        {
            UnityPlayer.s_Tweens.Add(this);
        }

        internal float FullDuration => m_Duration * m_Loops;

        internal void Goto(float Position)
        {
            if (!m_Started)
            {
                m_Started = true;
                m_Start?.Invoke();
            }
            int stepsBefore = m_Duration > 0 ? Math.Min((int)(m_Position / m_Duration), m_Loops) : 0;
            m_Position = Math.Clamp(Position, 0, FullDuration);
            int steps = m_Duration > 0 ? Math.Min((int)(m_Position / m_Duration), m_Loops) : m_Loops;
            int loop = Math.Min(steps, m_Loops - 1);
            float t = m_Duration > 0 ? Math.Clamp((m_Position - loop * m_Duration) / m_Duration, 0, 1) : 1;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1 - t;
            m_Set(m_Ease == Ease.Linear ? t : m_Ease == Ease.OutBack ? 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1) : 1 - (1 - t) * (1 - t));
            for (int i = stepsBefore; i < steps; i++)
                m_OnStepComplete?.Invoke();
        }

        internal void Update()
        {
            if (!m_Playing || m_InSequence)
                return;
            Goto(m_Position + (m_RealTime ? Time.unscaledDeltaTime : Time.deltaTime));
            if (m_Position >= FullDuration)
                Finish();
        }

        private void Finish()
        {
            m_Playing = false;
            if (m_AutoKill)
                Kill();
        }

        public void Restart()
        {
            Goto(0);
            m_Playing = true;
        }

        public void Rewind()
        {
            Goto(0);
            m_Playing = false;
        }

        public void Complete()
        {
            Goto(FullDuration);
            Finish();
        }

        public void Kill()
        {
            // Only unregisters here, while DOTween's Kill also takes an option to complete the
            // tween first.
            UnityPlayer.s_Tweens.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(float Duration, Action Start, Action<float> Set)
        {
            m_Duration = Duration;
            m_Start = Start;
            m_Set = Set;
        }
    }

    public class Sequence : Tween
    {
        private List<(float At, Tween Child)> m_Children = new List<(float, Tween)>();

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            m_Set = t =>
            {
                foreach ((float at, Tween child) in m_Children)
                    child.Goto(t * m_Duration - at);
            };
        }

        public Sequence Insert(float AtPosition, Tween Child)
        {
            Child.m_InSequence = true;
            m_Children.Add((AtPosition, Child));
            m_Duration = Math.Max(m_Duration, AtPosition + Child.FullDuration);
            return this;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// DOTween treats -1 as endless looping; this stub has no such case and uses the count as
        /// given.
        /// </summary>
        public static T SetLoops<T>(this T Tween, int Loops, LoopType Type) where T : Tween
        {
            Tween.m_Loops = Loops;
            Tween.m_LoopType = Type;
            return Tween;
        }

        public static T SetAutoKill<T>(this T Tween, bool AutoKill) where T : Tween
        {
            Tween.m_AutoKill = AutoKill;
            return Tween;
        }

        public static T SetUpdate<T>(this T Tween, bool IndependentUpdate) where T : Tween
        {
            Tween.m_RealTime = IndependentUpdate;
            return Tween;
        }

        public static T SetEase<T>(this T Tween, Ease Ease) where T : Tween
        {
            Tween.m_Ease = Ease;
            return Tween;
        }

        public static T OnStepComplete<T>(this T Tween, TweenCallback Action) where T : Tween
        {
            Tween.m_OnStepComplete = Action;
            return Tween;
        }

        public static T Pause<T>(this T Tween) where T : Tween
        {
            Tween.m_Playing = false;
            return Tween;
        }

        public static Tweener DOAnchorPos(this RectTransform Target, Vector2 EndValue, float Duration)
        {
            Vector2 from = default;
            return new Tweener(Duration, () => from = Target.anchoredPosition,
                t => Target.anchoredPosition = new Vector2(from.x + (EndValue.x - from.x) * t, from.y + (EndValue.y - from.y) * t));
        }

        public static Tweener DOAnchorPosY(this RectTransform Target, float EndValue, float Duration)
        {
            float from = 0;
            return new Tweener(Duration, () => from = Target.anchoredPosition.y,
                t => Target.anchoredPosition = new Vector2(Target.anchoredPosition.x, from + (EndValue - from) * t));
        }

        public static Tweener DOScale(this Transform Target, Vector3 EndValue, float Duration)
        {
            Vector3 from = default;
            return new Tweener(Duration, () => from = Target.localScale,
                t => Target.localScale = new Vector3(from.x + (EndValue.x - from.x) * t, from.y + (EndValue.y - from.y) * t, from.z + (EndValue.z - from.z) * t));
        }
    }
}
