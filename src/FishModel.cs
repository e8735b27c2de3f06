/*
 * Parses one fish row of a CSV table, read through ReadCsvTools, in two forms: the FishConfig
 * class and the FishData struct, which read mostly the same columns. Multi-value cells are split
 * on '|'. Path indexes are capped at 32 in a fixed 32-slot array. Spawn settings fill four entries
 * for one to four users. Drop entries are sized by the DropID cell. FishData also reads limit and
 * spacing columns, stores the name as GBK bytes, the show time in milliseconds and the epoch and
 * vanish times as bytes. FishConfig orders by descending minimum rate.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using Engine;

public class FishConfig:IComparable<FishConfig>
{
    /// <summary>
    //获取数据表
    /// </summary>
    /// <param name="data">数据类</param>
    /// <param name="nRow">数据行</param>
    public FishConfig(ReadCsvTools data, int nRow)
    {
        // Every number is read with int.Parse or float.Parse under the current culture, so an
        // empty or non-numeric cell throws and the row is not built.
        m_fishID = int.Parse(data.GetDataByRowAndName(nRow, "ID"));
        m_fishName = data.GetDataByRowAndName(nRow, "FishName");
        m_resID = int.Parse(data.GetDataByRowAndName(nRow, "ResID"));
        m_sizeIndex = int.Parse(data.GetDataByRowAndName(nRow, "SizeIndex"));
        m_fishMinScale = float.Parse(data.GetDataByRowAndName(nRow, "FishMinScale"));
        m_fishMaxScale = float.Parse(data.GetDataByRowAndName(nRow, "FishMaxScale"));
        m_fishEncyScale = float.Parse(data.GetDataByRowAndName(nRow, "FishEncyScale"));
        m_minRate = int.Parse(data.GetDataByRowAndName(nRow, "FishMinRate"));
        m_maxRate = int.Parse(data.GetDataByRowAndName(nRow, "FishMaxRate"));
        m_minLessHit = int.Parse(data.GetDataByRowAndName(nRow, "MinLessHit"));
        m_maxLessHit = int.Parse(data.GetDataByRowAndName(nRow, "MaxLessHit"));
        m_minSpeed = float.Parse(data.GetDataByRowAndName(nRow, "MinSpeed"));
        m_maxSpeed = float.Parse(data.GetDataByRowAndName(nRow, "MaxSpeed"));
        m_deadProb = int.Parse(data.GetDataByRowAndName(nRow, "DeadProb"));
        m_deadProbRange = int.Parse(data.GetDataByRowAndName(nRow, "DeadProbRange"));
        m_bonusRate = int.Parse(data.GetDataByRowAndName(nRow, "BonusRate"));
        m_showBigBoss = data.GetDataByRowAndName(nRow, "zhanxiantexiao");
        // A cell of "3|7|9" gives three indexes, stored as 3, 7 and 9 in the first slots.
        string[] pathIndexes = data.GetDataByRowAndName(nRow, "PathIndexArr").Split('|');
        m_pathIndexCount = (byte)pathIndexes.Length;
        // Caps the count at 32, so a cell with 40 indexes keeps the first 32 and ignores the rest.
        m_pathIndexCount = m_pathIndexCount > 32 ? (byte)32 : m_pathIndexCount;
        // Always 32 slots whatever the count; unused slots stay 0, so m_pathIndexCount, not
        // Length, tells how many are valid.
        m_pathIndexArr = new short[32];
        for (int i = 0; i < m_pathIndexCount; i++)
        {
            m_pathIndexArr[i] = short.Parse(pathIndexes[i]);
        }
        m_dieSound = data.GetDataByRowAndName(nRow, "DieSound");
        m_dieEffectID = int.Parse(data.GetDataByRowAndName(nRow, "DieEffectID"));
        m_deadEffectScale = float.Parse(data.GetDataByRowAndName(nRow, "DeadEffectScale"));
        m_moveEffectID = int.Parse(data.GetDataByRowAndName(nRow, "MoveEffectID"));
        m_getEffectID = int.Parse(data.GetDataByRowAndName(nRow, "GetEffectID"));
        m_hitRate= int.Parse(data.GetDataByRowAndName(nRow, "HitRate"));
        m_bloodDown = int.Parse(data.GetDataByRowAndName(nRow, "BloodDown"));
        m_bloodTop = int.Parse(data.GetDataByRowAndName(nRow, "BloodTop"));
        m_epochTime= int.Parse(data.GetDataByRowAndName(nRow, "EpochTime"));
        m_vanishTime = int.Parse(data.GetDataByRowAndName(nRow, "VanishTime"));
        string[] fishNumDowns = data.GetDataByRowAndName(nRow, "FishNunDown").Split('|');
        string[] fishNumTops = data.GetDataByRowAndName(nRow, "FishNumTop").Split('|');
        string[] refreshTimeDwons = data.GetDataByRowAndName(nRow, "RefreshTimeDwon").Split('|');
        string[] refreshTimeTops = data.GetDataByRowAndName(nRow, "RefreshTimeTop").Split('|');
        string[] oneRefreshTimeDwons = data.GetDataByRowAndName(nRow, "OneRefreshTimeDwon").Split('|');
        string[] oneRefreshTimeTops= data.GetDataByRowAndName(nRow, "OneRefreshTimeTop").Split('|');
        // Entry i takes the i-th value of each cell and user count i + 1; missing values become 0
        // and values past the fourth are ignored. Cells of "5|8" fill entries 1 and 2 with 5 and
        // 8, and entries 3 and 4 with 0. An empty cell still splits into one empty string, which
        // int.Parse rejects.
        m_fishBornList = new FishBornList[4];
        for (int i = 0; i < 4; i++)
        {
            m_fishBornList[i].m_userCount = i + 1;
            m_fishBornList[i].m_fishNunDown = i < fishNumDowns.Length ? int.Parse(fishNumDowns[i]) : 0;
            m_fishBornList[i].m_fishNumTop = i < fishNumTops.Length ? int.Parse(fishNumTops[i]) : 0;
            m_fishBornList[i].m_refreshTimeDwon = i < refreshTimeDwons.Length ? int.Parse(refreshTimeDwons[i]) : 0;
            m_fishBornList[i].m_refreshTimeTop = i < refreshTimeTops.Length ? int.Parse(refreshTimeTops[i]) : 0;
            m_fishBornList[i].m_oneRefreshTimeDwon = i < oneRefreshTimeDwons.Length ? int.Parse(oneRefreshTimeDwons[i]) : 0;
            m_fishBornList[i].m_oneRefreshTimeTop = i < oneRefreshTimeTops.Length ? int.Parse(oneRefreshTimeTops[i]) : 0;
        }
        // A non-empty DropID cell decides that the fish has drops; the other drop cells are then
        // read as well.
        if(!string.IsNullOrEmpty(data.GetDataByRowAndName(nRow, "DropID")))
        {
            string[] itemTypes = data.GetDataByRowAndName(nRow, "ItemType").Split('|');
            string[] dropIDs = data.GetDataByRowAndName(nRow, "DropID").Split('|');
            string[] dropNums = data.GetDataByRowAndName(nRow, "DropNum").Split('|');
            string[] dropRates = data.GetDataByRowAndName(nRow, "DropRate").Split('|');
            // Sized by the DropID count: with DropID "101|102" and DropNum "5" there are two
            // entries, the second with drop number 0, and extra values in the other cells are
            // ignored.
            m_fishDropConfig = new FishDropConfig[dropIDs.Length];
            m_dropListCount = (byte)dropIDs.Length;
            for (int i = 0, count = m_fishDropConfig.Length; i < count; i++)
            {
                m_fishDropConfig[i].m_itemType = i < itemTypes.Length ? int.Parse(itemTypes[i]) : 0;
                m_fishDropConfig[i].m_dropID = i < dropIDs.Length ? int.Parse(dropIDs[i]) : 0;
                m_fishDropConfig[i].m_dropNum = i < dropNums.Length ? int.Parse(dropNums[i]) : 0;
                m_fishDropConfig[i].m_dropRate = i < dropRates.Length ? float.Parse(dropRates[i]) : 0;
            }
        }
        else
        {
            m_dropListCount = 0;
            // No drops still leaves one default element, so m_dropListCount is the count of real
            // drops, not the array length.
            m_fishDropConfig = new FishDropConfig[1];
        }
        m_iceBoomScale = float.Parse(data.GetDataByRowAndName(nRow, "IceBoomScale"));
        m_iceScale = float.Parse(data.GetDataByRowAndName(nRow, "IceScale"));
        m_showTime = float.Parse(data.GetDataByRowAndName(nRow, "ShowTime"));
    }

    /// <summary>
    /// Sorts larger minimum rates first: 50 against 20 returns -1, so the 50 fish comes earlier,
    /// and equal rates return 0.
    /// </summary>
    public int CompareTo(FishConfig other)
    {
        if (this.m_minRate > other.m_minRate) return -1;
        else if (this.m_minRate == other.m_minRate) return 0;
        else return 1;
    }

    public int m_fishID;
    public string m_fishName;
    public int m_resID;
    public int m_sizeIndex;
    public float m_fishMinScale;
    public float m_fishMaxScale;
    public float m_fishEncyScale;          //鱼图鉴的大小
    public int m_minRate;
    public int m_maxRate;
    public int m_minLessHit;
    public int m_maxLessHit;
    public float m_minSpeed = 0.0f;   //鱼最小速度
    public float m_maxSpeed = 0.0f;    //鱼最大速度

    public int m_deadProb;        
    public int m_deadProbRange;  
 
    public int m_bonusRate;      
    public string m_showBigBoss;
    /// <summary>
    /// Number of valid entries at the front of m_pathIndexArr, at most 32.
    /// </summary>
    public byte m_pathIndexCount;
    public short[] m_pathIndexArr;


    public string m_dieSound;      
    public int m_dieEffectID;
    public float m_deadEffectScale;  //死亡特效大小
    public int m_moveEffectID;
    public int m_getEffectID;

    public int m_hitRate;      //鱼游动类型概率
    public int m_bloodDown;   //鱼血量最小值
    public int m_bloodTop;     //鱼血量最大值
    public int m_epochTime;     //产卵保存时间
    public int m_vanishTime;   //消失时间
    /// <summary>
    /// Number of real entries in m_fishDropConfig; 0 when the DropID cell is empty, even though the
    /// array then holds one element.
    /// </summary>
    public byte m_dropListCount;
    /// <summary>
    /// Always four entries, for one to four users.
    /// </summary>
    public FishBornList[] m_fishBornList;
    public FishDropConfig[] m_fishDropConfig;  //掉落的金币
    public float m_iceBoomScale;
    public float m_iceScale;
    public float m_showTime;

}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct FishData
{
    /// <summary>
    /// Name as the GBK bytes returned by SystemManager.StringToGBKArray.
    /// </summary>
    public byte[] m_fishName;
    public int m_fishID;
    public float m_fishMinScale;
    public float m_fishMaxScale;
    public int m_minRate;
    public int m_maxRate;
    public int m_minLessHit;
    public int m_maxLessHit;
    public int m_bloodDown;
    public int m_bloodTop;
    public int m_limitGroup;
    public int m_limitCount;
    public float m_fishSpace;
    /// <summary>
    /// Milliseconds, converted from the seconds in the ShowTime cell.
    /// </summary>
    public int m_showTime;
    public byte m_pathIndexCount;
    public short[] m_pathIndexArr;
    public float m_minSpeed;
    public float m_maxSpeed;
    public int m_deadProb;
    public int m_deadProbRange;
    /// <summary>
    /// Held as bytes, so the cells must hold whole numbers from 0 to 255; byte.Parse throws outside
    /// that range.
    /// </summary>
    public byte m_epochTime;
    public byte m_vanishTime;
    public byte m_dropListCount;
    public FishBornList[] m_fishBornList;
    public FishDropConfig[] m_fishDropConfig;

    //获取数据表
    public FishData(ReadCsvTools data, int nRow)
    {
        // Every field must be assigned in a struct constructor, which is why both drop branches
        // set the count and the array.
        m_fishID = int.Parse(data.GetDataByRowAndName(nRow, "ID"));
        m_fishName = SystemManager.StringToGBKArray(data.GetDataByRowAndName(nRow, "FishName"));
        m_fishMinScale = float.Parse(data.GetDataByRowAndName(nRow, "FishMinScale"));
        m_fishMaxScale = float.Parse(data.GetDataByRowAndName(nRow, "FishMaxScale"));
        m_minRate = int.Parse(data.GetDataByRowAndName(nRow, "FishMinRate"));
        m_maxRate = int.Parse(data.GetDataByRowAndName(nRow, "FishMaxRate"));
        m_minLessHit = int.Parse(data.GetDataByRowAndName(nRow, "MinLessHit"));
        m_maxLessHit = int.Parse(data.GetDataByRowAndName(nRow, "MaxLessHit"));
        m_minSpeed = float.Parse(data.GetDataByRowAndName(nRow, "MinSpeed"));
        m_maxSpeed = float.Parse(data.GetDataByRowAndName(nRow, "MaxSpeed"));
        m_deadProb = int.Parse(data.GetDataByRowAndName(nRow, "DeadProb"));
        m_deadProbRange = int.Parse(data.GetDataByRowAndName(nRow, "DeadProbRange"));
        m_limitGroup = int.Parse(data.GetDataByRowAndName(nRow, "LimitGroup"));
        m_limitCount = int.Parse(data.GetDataByRowAndName(nRow, "LimitCount"));
        m_fishSpace = float.Parse(data.GetDataByRowAndName(nRow, "FishSpace"));
        // Seconds to whole milliseconds: "1.5" gives 1500, and any fraction of a millisecond is
        // cut off toward zero.
        m_showTime = (int)(float.Parse(data.GetDataByRowAndName(nRow, "ShowTime")) * 1000);
        string[] pathIndexes = data.GetDataByRowAndName(nRow, "PathIndexArr").Split('|');
        // Same capping as FishConfig: the count is at most 32, in a fixed 32-slot array whose
        // unused slots stay 0.
        m_pathIndexCount = (byte)pathIndexes.Length;
        m_pathIndexCount = m_pathIndexCount > 32 ? (byte)32 : m_pathIndexCount;
        m_pathIndexArr = new short[32];
        for (int i = 0; i < m_pathIndexCount; i++)
        {
            m_pathIndexArr[i] = short.Parse(pathIndexes[i]);
        }
        m_bloodDown = int.Parse(data.GetDataByRowAndName(nRow, "BloodDown"));
        m_bloodTop = int.Parse(data.GetDataByRowAndName(nRow, "BloodTop"));
        // A value such as "300" makes byte.Parse throw, so the row is not built.
        m_epochTime = byte.Parse(data.GetDataByRowAndName(nRow, "EpochTime"));
        m_vanishTime = byte.Parse(data.GetDataByRowAndName(nRow, "VanishTime"));
        string[] fishNumDowns = data.GetDataByRowAndName(nRow, "FishNunDown").Split('|');
        string[] fishNumTops = data.GetDataByRowAndName(nRow, "FishNumTop").Split('|');
        string[] refreshTimeDwons = data.GetDataByRowAndName(nRow, "RefreshTimeDwon").Split('|');
        string[] refreshTimeTops = data.GetDataByRowAndName(nRow, "RefreshTimeTop").Split('|');
        string[] oneRefreshTimeDwons = data.GetDataByRowAndName(nRow, "OneRefreshTimeDwon").Split('|');
        string[] oneRefreshTimeTops = data.GetDataByRowAndName(nRow, "OneRefreshTimeTop").Split('|');
        // Same four spawn entries as FishConfig, with 0 for any missing value.
        m_fishBornList = new FishBornList[4];
        for (int i = 0; i < 4; i++)
        {
            m_fishBornList[i].m_userCount = i + 1;
            m_fishBornList[i].m_fishNunDown = i < fishNumDowns.Length ? int.Parse(fishNumDowns[i]) : 0;
            m_fishBornList[i].m_fishNumTop = i < fishNumTops.Length ? int.Parse(fishNumTops[i]) : 0;
            m_fishBornList[i].m_refreshTimeDwon = i < refreshTimeDwons.Length ? int.Parse(refreshTimeDwons[i]) : 0;
            m_fishBornList[i].m_refreshTimeTop = i < refreshTimeTops.Length ? int.Parse(refreshTimeTops[i]) : 0;
            m_fishBornList[i].m_oneRefreshTimeDwon = i < oneRefreshTimeDwons.Length ? int.Parse(oneRefreshTimeDwons[i]) : 0;
            m_fishBornList[i].m_oneRefreshTimeTop = i < oneRefreshTimeTops.Length ? int.Parse(oneRefreshTimeTops[i]) : 0;
        }
        if (!string.IsNullOrEmpty(data.GetDataByRowAndName(nRow, "DropID")))
        {
            string[] itemTypes = data.GetDataByRowAndName(nRow, "ItemType").Split('|');
            string[] dropIDs = data.GetDataByRowAndName(nRow, "DropID").Split('|');
            string[] dropNums = data.GetDataByRowAndName(nRow, "DropNum").Split('|');
            string[] dropRates = data.GetDataByRowAndName(nRow, "DropRate").Split('|');
            // Drop entries are sized by the DropID cell as in FishConfig; shorter cells pad with
            // 0.
            m_fishDropConfig = new FishDropConfig[dropIDs.Length];
            m_dropListCount = (byte)dropIDs.Length;
            for (int i = 0, count = m_fishDropConfig.Length; i < count; i++)
            {
                m_fishDropConfig[i].m_itemType = i < itemTypes.Length ? int.Parse(itemTypes[i]) : 0;
                m_fishDropConfig[i].m_dropID = i < dropIDs.Length ? int.Parse(dropIDs[i]) : 0;
                m_fishDropConfig[i].m_dropNum = i < dropNums.Length ? int.Parse(dropNums[i]) : 0;
                m_fishDropConfig[i].m_dropRate = i < dropRates.Length ? float.Parse(dropRates[i]) : 0;
            }
        }
        else
        {
            m_dropListCount = 0;
            // One default element with a count of 0, as in FishConfig.
            m_fishDropConfig = new FishDropConfig[1];
        }
    }
}
