/// <summary>
/// Model holding a start timestamp as a long and a direction flag, each read and written through a
/// pass-through property that applies no checks.
/// </summary>
public class HealthTimeModels : ModelsBase
{
    private long m_StartTime;
    //是否开始计时 true减 false加
    private bool m_IsReduce;

    public long StartTime
    {
        get
        {
            return m_StartTime;
        }
        set
        {
            m_StartTime = value;
        }
    }

    public bool IsReduce
    {
        get
        {
            return m_IsReduce;
        }
        set
        {
            m_IsReduce = value;
        }
    }

}
