using System.Runtime.InteropServices;

/// <summary>
/// How a fish is born for one number of players: counts and refresh times, low and high.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct FishBornList
{
    public int m_userCount;
    public int m_fishNunDown;
    public int m_fishNumTop;
    public int m_refreshTimeDwon;
    public int m_refreshTimeTop;
    public int m_oneRefreshTimeDwon;
    public int m_oneRefreshTimeTop;
}

/// <summary>
/// One drop of a fish: the item type and id, how many, and the chance.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct FishDropConfig
{
    public int m_itemType;
    public int m_dropID;
    public int m_dropNum;
    public float m_dropRate;
}
