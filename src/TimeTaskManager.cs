using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the TimeTasks of FreeTimeTaskMgr.DataStructure.cs on the game's frames: each task's action
/// runs every Interval seconds of game time, first Interval seconds after it is added.
/// </summary>
public class TimeTaskManager : Util.Singleton<TimeTaskManager>
{
    private class Runner : MonoBehaviour
    {
        void Update()
        {
            Util.Singleton<TimeTaskManager>.Instance.Tick();
        }
    }

    private List<AbstractTimeTask> m_Tasks = new List<AbstractTimeTask>();
    private uint m_LastTimeId;
    private Runner m_Runner;

    private static long NowTick
    {
        get { return (long)(Time.time * 1000); }
    }

    /// <summary>
    /// Starts the ticking; a second call changes nothing.
    /// </summary>
    public void start()
    {
        if (m_Runner == null)
        {
            GameObject go = new GameObject("TimeTaskManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            m_Runner = go.AddComponent<Runner>();
        }
    }

    public uint AddTimeTask(AbstractTimeTask task)
    {
        task.TimeId = ++m_LastTimeId;
        task.NextTick = (ulong)Math.Max(0, NowTick + task.Interval * 1000L);
        m_Tasks.Add(task);
        return task.TimeId;
    }

    private void Tick()
    {
        foreach (AbstractTimeTask task in m_Tasks.ToArray())
        {
            if ((long)task.NextTick <= NowTick)
            {
                task.NextTick = (ulong)Math.Max(0, NowTick + task.Interval * 1000L);
                task.DoAction();
            }
        }
    }
}
