/*
 * Gun data types. GunConfig is a plain holder whose frame rate defaults to 12. GunLvData parses
 * one CSV row of level, diamond cost and coin reward.
 */
using UnityEngine;
using Engine;

public class GunConfig
{
    public int m_GunID;
    public int m_GunResID;
    public int m_GunTp;
    public int m_bulletID;
    public string m_ShotSound;
    public int m_NetID;
    public string m_explain;

    public int fishNetFramePerSecond = 12;
}

public struct GunLvData
{
    /// <summary>
    /// 等级
    /// </summary>
    public short m_lv;
    /// <summary>
    /// 消费钻石
    /// </summary>
    public short m_needDiamond;
    /// <summary>
    /// 奖励金币
    /// </summary>
    public int m_rewardCoin;

    /// <summary>
    /// 初始化静态数据
    /// </summary>
    public GunLvData(ReadCsvTools data, int nRow)
    {
        // short.Parse throws for values outside -32768 to 32767, so a level or diamond cost of
        // "40000" stops the row.
        m_lv = short.Parse(data.GetDataByRowAndName(nRow, "LV"));
        m_needDiamond = short.Parse(data.GetDataByRowAndName(nRow, "Need_Diamond"));
        // The coin reward is an int, unlike the two short fields above.
        m_rewardCoin = int.Parse(data.GetDataByRowAndName(nRow, "Reward_Coin"));
    }
}
