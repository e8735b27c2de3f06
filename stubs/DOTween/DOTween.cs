// Stand-in for DOTween (DG.Tweening): real tweens advanced by the host's frames. A tween takes its start
// value on its first update and moves to the end value over its duration with its ease; sequences place
// tweens, intervals and callbacks one after another; loops restart or add up (Incremental); OnComplete
// runs at the end. A tween whose target was destroyed is dropped, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        OutQuad = 6,
        OutQuart = 12
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1,
        Incremental = 2
    }

    public enum RotateMode
    {
        Fast = 0,
        FastBeyond360 = 1
    }

    public abstract class Tween
    {
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal int m_CompletedLoops;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal UnityEngine.Object m_Target;
        internal bool m_Killed;
        internal bool m_Sequenced;

        /// <summary>Moves the tween to a time within one loop (0..duration) of loop number loop.</summary>
        internal abstract void Goto(float time, int loop);

        internal float FullDuration
        {
            get { return m_Duration * Math.Max(1, m_Loops); }
        }

        internal float Eased(float time)
        {
            float t = m_Duration <= 0 ? 1f : Math.Min(1f, Math.Max(0f, time / m_Duration));
            // Unset and any other value outside Linear and OutQuart fall back to OutQuad in this
            // stub, while DOTween computes each ease it names; there Unset means the default ease,
            // which is OutQuad unless it is changed.
            switch (m_Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutQuart:
                    return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        /// <summary>Advances a free tween by dt; true once it has completed.</summary>
        internal bool Advance(float dt)
        {
            if (!ReferenceEquals(m_Target, null) && m_Target == null)
            {
                return true;
            }
            m_Elapsed += dt;
            while (m_Loops < 0 || m_CompletedLoops < m_Loops)
            {
                if (m_Elapsed < m_Duration)
                {
                    Goto(m_Elapsed, m_CompletedLoops);
                    return false;
                }
                Goto(m_Duration, m_CompletedLoops);
                m_CompletedLoops++;
                if (m_Loops >= 0 && m_CompletedLoops >= m_Loops)
                {
                    break;
                }
                m_Elapsed -= m_Duration;
                if (m_Duration <= 0)
                {
                    return false;
                }
            }
            if (m_OnComplete != null)
            {
                DOTween.Guard(m_OnComplete);
            }
            return true;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        readonly Func<T, T, T> m_Start;
        readonly Func<T, T, int, T> m_Increment;
        T m_From;
        T m_To;
        bool m_Started;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> adjustEnd = null, Func<T, T, int, T> increment = null)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_To = endValue;
            m_Duration = duration;
            m_Lerp = lerp;
            m_Start = adjustEnd;
            m_Increment = increment;
        }

        internal override void Goto(float time, int loop)
        {
            if (!ReferenceEquals(m_Target, null) && m_Target == null)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_From = m_Getter();
                if (m_Start != null)
                {
                    m_To = m_Start(m_From, m_To);
                }
            }
            T from = m_From;
            T to = m_To;
            // Only DORotate supplies an increment, so in this stub Incremental loops of every
            // other tween replay from the same start, as Restart does, and Yoyo is never read and
            // also plays like Restart; in DOTween, Yoyo plays forward and then back, and
            // Incremental adds up for any tween.
            if (m_LoopType == LoopType.Incremental && m_Increment != null && loop > 0)
            {
                from = m_Increment(m_From, m_To, loop);
                to = m_Increment(m_From, m_To, loop + 1);
            }
            float t = Eased(time);
            m_Setter(t >= 1f ? to : m_Lerp(from, to, t));
        }
    }

    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform m_Transform;
        readonly Vector3 m_Strength;
        Vector3 m_Origin;
        bool m_Started;

        internal ShakeTweener(Transform transform, float duration, Vector3 strength)
        {
            m_Transform = transform;
            m_Target = transform;
            m_Duration = duration;
            m_Strength = strength;
            m_Ease = Ease.Linear;
        }

        internal override void Goto(float time, int loop)
        {
            if (m_Transform == null)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_Origin = m_Transform.localPosition;
            }
            float fade = 1f - Eased(time);
            if (fade <= 0)
            {
                m_Transform.localPosition = m_Origin;
                return;
            }
            Vector3 offset = new Vector3(UnityEngine.Random.Range(-1f, 1f) * m_Strength.x, UnityEngine.Random.Range(-1f, 1f) * m_Strength.y, UnityEngine.Random.Range(-1f, 1f) * m_Strength.z);
            m_Transform.localPosition = m_Origin + offset * fade;
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public int FiredLoop = -1;
        }

        readonly List<Item> m_Items = new List<Item>();

        public Sequence Append(Tween t)
        {
            Add(m_Duration, t, null);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(m_Duration, null, callback);
            return this;
        }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            Item item = new Item();
            item.At = at;
            item.Tween = tween;
            item.Callback = callback;
            m_Items.Add(item);
            if (tween != null)
            {
                tween.m_Sequenced = true;
                m_Duration = Math.Max(m_Duration, at + tween.FullDuration);
            }
        }

        internal override void Goto(float time, int loop)
        {
            foreach (Item item in m_Items.ToArray())
            {
                if (time + 1e-6f < item.At)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    if (item.FiredLoop < loop)
                    {
                        item.FiredLoop = loop;
                        DOTween.Guard(item.Callback);
                    }
                }
                else
                {
                    float local = time - item.At;
                    Tween t = item.Tween;
                    int innerLoop = t.m_Duration > 0 ? Math.Min((int)(local / t.m_Duration), Math.Max(1, t.m_Loops) - 1) : 0;
                    t.Goto(Math.Min(local - innerLoop * t.m_Duration, t.m_Duration), innerLoop);
                    if (local >= t.FullDuration && item.FiredLoop < loop)
                    {
                        item.FiredLoop = loop;
                        if (t.m_OnComplete != null)
                        {
                            DOTween.Guard(t.m_OnComplete);
                        }
                    }
                }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Guard(TweenCallback callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>Called by the host once a frame.</summary>
        internal static void Advance(float dt)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Sequenced || tween.m_Killed)
                {
                    s_Tweens.Remove(tween);
                    continue;
                }
                if (tween.Advance(dt))
                {
                    tween.m_Killed = true;
                    s_Tweens.Remove(tween);
                }
            }
        }

        internal static void Clear()
        {
            s_Tweens.Clear();
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            s.m_Ease = Ease.Linear;
            return Add(s);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Vector3.Lerp));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Targeted(Tweener tween, UnityEngine.Object target)
        {
            tween.m_Target = target;
            return DOTween.Add(tween);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return Vector3.Lerp(a, b, t);
        }

        /// <summary>
        /// The snapping argument is ignored here and in DOLocalMoveY, unlike DOTween, where true
        /// rounds each value to a whole number.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(new ValueTweener<float>(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration, (a, b, t) => a + (b - a) * t), target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(new ValueTweener<float>(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration, (a, b, t) => a + (b - a) * t), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp), target);
        }

        /// <summary>Turns to the end Euler angles; Fast takes the shortest way on each axis, and Incremental loops keep turning.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3, Vector3> shortest = (from, to) =>
            {
                if (mode != RotateMode.Fast)
                {
                    return to;
                }
                return from + new Vector3(Shortest(to.x - from.x), Shortest(to.y - from.y), Shortest(to.z - from.z));
            };
            return Targeted(new ValueTweener<Vector3>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Lerp, shortest, (from, to, loop) => from + (to - from) * loop), target);
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        /// <summary>
        /// Vibrato, randomness, snapping and fadeOut are ignored by both overloads: this stub jumps
        /// to a fresh random offset on every update and always fades it out linearly. DOTween uses
        /// vibrato and randomness to shape the shake and fades out only when fadeOut is true.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Add(new ShakeTweener(target, duration, new Vector3(strength, strength, strength)));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Add(new ShakeTweener(target, duration, strength));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Targeted(new ValueTweener<float>(() => target.fillAmount, f => target.fillAmount = f, endValue, duration, (a, b, t) => a + (b - a) * t), target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Targeted(new ValueTweener<float>(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, (a, b, t) => a + (b - a) * t), target);
        }
    }
}
