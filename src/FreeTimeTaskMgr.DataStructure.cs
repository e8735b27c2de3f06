using System;

/// <summary>
/// 抽象的计时任务
/// </summary>
public abstract class AbstractTimeTask
{
    /// <summary>
    /// 时间任务的唯一ID
    /// </summary>
    private uint m_uiTimeId;
    /// <summary>
    /// 任务执行的时间间隔(单位:s)
    /// </summary>
    private int m_iInterval;
    /// <summary>
    /// 下次触发的Tick
    /// </summary>
    private UInt64 m_ulNextTick;

    /// <summary>
    /// Subclasses decide how the callback is stored. This base only holds the id, the interval in
    /// seconds and the next tick, and schedules nothing itself.
    /// </summary>
    public abstract Action Action
    {
        get;
        set;
    }

    public abstract void DoAction();

    #region Properties

    /// <summary>
    /// 任务的唯一ID
    /// </summary>
    public uint TimeId
    {
        get
        {
            return m_uiTimeId;
        }

        set
        {
            m_uiTimeId = value;
        }
    }

    /// <summary>
    /// 任务时间间隔
    /// </summary>
    public int Interval
    {
        get
        {
            return m_iInterval;
        }

        set
        {
            // Stored as given; nothing here rejects zero or negative values.
            m_iInterval = value;
        }
    }

    /// <summary>
    /// 下次触发时间
    /// </summary>
    public UInt64 NextTick
    {
        get
        {
            return m_ulNextTick;
        }

        set
        {
            m_ulNextTick = value;
        }
    }
    #endregion
}

/// <summary>
/// 计时任务
/// </summary>
public class TimeTask : AbstractTimeTask
{
    /// <summary>
    /// 时间Action
    /// </summary>
    private Action m_action;

    #region 重载

    /// <summary>
    /// 时间Action
    /// </summary>
    public override Action Action
    {
        get
        {
            return m_action;
        }

        set
        {
            m_action = value;
        }
    }
    /// <summary>
    /// 执行动作
    /// </summary>
    public override void DoAction()
    {
        // Calls the delegate directly, so a task whose Action was never set throws
        // NullReferenceException.
        m_action();
    }
    #endregion
}
