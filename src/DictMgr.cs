/*
 * Lazily created singleton holding lookup tables built from config data: audio entries, pool rows
 * keyed by resource id and type, info entries keyed by theme id, and gun configs. LoadCSVData
 * initializes FileDataManager and records success in a flag. LoadInfoData loads the "info" JSON
 * list, hands it to UserBaseInfoControl and indexes it by theme id.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class DictMgr
{
    /// <summary>
    /// Set only when FileDataManager.Init returns without throwing; an exception is logged and
    /// leaves this unchanged.
    /// </summary>
    public bool m_bLoadOverCsv;

    static private DictMgr m_instance;
    /// <summary>
    /// Creates the instance on first access; there is no locking.
    /// </summary>
    static public DictMgr Instance
    {
        get
        {
            if (m_instance == null) m_instance = new DictMgr();
            return m_instance;
        }
    }
    public Dictionary<string, AudioResourceData> m_AudioResourceDatas = new Dictionary<string, AudioResourceData>();
    public Dictionary<string, PoolTable> m_dictPoolTable = new Dictionary<string, PoolTable>();


    public Dictionary<int, InfoDefine> m_DictInfoData = new Dictionary<int, InfoDefine>();

    public Dictionary<string, GunConfig> m_dicGunConfig = new Dictionary<string, GunConfig>();

    public void LoadCSVData()
    {
        try
        {
            Util.Singleton<FileDataManager>.Instance.Init();
            m_bLoadOverCsv = true;
        }
        catch (System.Exception ex)
        {
            MyDebug.LogError(ex);
        }
    }

    void LoadPathData()
    {
    }

    public string LoadFileData(string name)
    {
        // Passes the name straight to AssetLoadManager and returns its result unchanged.
        return AssetLoadManager.Instance.GetFileData(name);
    }

    /// <summary>
    /// 加载资源池数据
    /// </summary>
    private void LoadPoolTable()
    {
        string csvText = AssetLoadManager.Instance.GetCsvData("Theme");
        ReadCsvTools data = new ReadCsvTools(csvText, 2, 4, 1);
        for (int i = 0; i < data.GetRowsCount(); i++)
        {
            PoolTable poolTable = new PoolTable(data, i);
            // Key joins resource id and type, so id 12 with type 3 gives "12_3"; a later row with
            // the same key replaces the earlier one.
            string key = poolTable.m_resID.ToString() + "_" + poolTable.m_type.ToString();
            if (m_dictPoolTable.ContainsKey(key))
                m_dictPoolTable[key] = poolTable;
            else
                m_dictPoolTable.Add(key, poolTable);
        }
    }

    private void LoadFishTable()
    {
    }

    /// <summary>
    /// 加载信息数据
    /// </summary>
    public void LoadInfoData()
    {

        List<InfoDefine> infoList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<InfoDefine>("info");
        // UserBaseInfoControl receives the full list before it is indexed by theme id.
        ControlsBase<UserBaseInfoControl>.Instance.setInfoData(infoList);

        for (int i = 0; i < infoList.Count; i++)
        {
            // Dictionary.Add throws on a repeated themeid, including on a second call, since the
            // dictionary is never cleared.
            m_DictInfoData.Add(infoList[i].themeid, infoList[i]);
        }
    }
}
