// Stand-in for UnityEngine.MonoBehaviour: messages found by name (private ones too), Invoke and
// InvokeRepeating by method name, and coroutines (yield null or 0, WaitForSeconds, AsyncOperation, WWW,
// a nested coroutine, yield break), resumed by the host's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's MonoBehaviour, this stub has no StopCoroutine, IsInvoking, CancelInvoke by
    /// method name or string form of StartCoroutine, so scripts calling them won't build against
    /// it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal bool IsRunning
        {
            get { return !m_Destroyed && isActiveAndEnabled; }
        }

        internal static MethodInfo FindMethod(Type type, string name, params Type[] parameters)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            foreach (Type p in parameters)
            {
                key += "," + p.FullName;
            }
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (FindMethod(GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            InvokeTimer timer = new InvokeTimer();
            timer.Owner = this;
            timer.Method = methodName;
            timer.Due = Time.time + time;
            timer.Rate = repeatRate;
            timer.Frame = Time.frameCount;
            Host.Timers.Add(timer);
        }

        public void CancelInvoke()
        {
            Host.Timers.RemoveAll(t => t.Owner == this);
        }

        // ---- Coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A behaviour made with new belongs to no game object, and the engine can't run its coroutines.
            if (m_GameObject == null)
            {
                throw new NullReferenceException();
            }
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Host.Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.Coroutines.ToArray())
            {
                if (c.m_Owner == this)
                {
                    c.Stop();
                }
            }
        }

        internal override void DestroyComponent()
        {
            if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                Host.Call(this, "OnDisable");
            }
            if (m_Awoken)
            {
                Host.Call(this, "OnDestroy");
            }
            StopAllCoroutines();
            CancelInvoke();
            Host.Behaviours.Remove(this);
            base.DestroyComponent();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        object m_Wait;
        float m_WaitUntil;
        int m_Frame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Stop()
        {
            m_Done = true;
            Host.Coroutines.Remove(this);
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || m_Done)
            {
                Stop();
                return;
            }
            m_Frame = Time.frameCount;
            m_Wait = m_Routine.Current;
            if (m_Wait is WaitForSeconds)
            {
                m_WaitUntil = Time.time + ((WaitForSeconds)m_Wait).m_Seconds;
            }
            else if (m_Wait is IEnumerator && !(m_Wait is CustomYieldInstruction))
            {
                Coroutine nested = new Coroutine(m_Owner, (IEnumerator)m_Wait);
                Host.Coroutines.Add(nested);
                nested.Step();
                m_Wait = nested;
            }
        }

        internal void Resume()
        {
            if (m_Done || Time.frameCount <= m_Frame || !Ready())
            {
                return;
            }
            Step();
        }

        bool Ready()
        {
            if (m_Wait is WaitForSeconds)
            {
                return Time.time >= m_WaitUntil - 1e-5f;
            }
            if (m_Wait is Coroutine)
            {
                return ((Coroutine)m_Wait).m_Done;
            }
            if (m_Wait is AsyncOperation)
            {
                return ((AsyncOperation)m_Wait).isDone;
            }
            if (m_Wait is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)m_Wait).keepWaiting;
            }
            return true;
        }
    }

    /// <summary>
    /// Only isDone is offered here, and the host sets it; Unity's AsyncOperation also has progress,
    /// priority and allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone
        {
            get { return m_IsDone; }
        }
    }
}
