/*
 * One pool row. The constructor parses the ID, Type, Path, Count and LifeTime cells, and DictMgr
 * keys each row by id and type. The last three fields are runtime state that the row does not set.
 */
using UnityEngine;
using System;
using Engine;

public class PoolTable
{
    /// <summary>
    /// 资源Id
    /// </summary>
    public int m_resID; 
    /// <summary>
    /// 类型
    /// </summary>
    public int m_type;    
    /// <summary>
    /// 路径
    /// </summary>
    public string m_path;
    /// <summary>
    /// 池里的数量
    /// </summary>
    public int m_count;
    /// <summary>
    /// 生命周期
    /// </summary>
    public float m_lifeTime;

    /// <summary>
    /// 初始化静态数据
    /// </summary>
    public PoolTable(ReadCsvTools data, int nRow)
    {
        // int.Parse and float.Parse throw on empty or non-numeric cells, so a bad row is not
        // built.
        m_resID = int.Parse(data.GetDataByRowAndName(nRow, "ID"));
        m_type = int.Parse(data.GetDataByRowAndName(nRow, "Type"));
        m_path = data.GetDataByRowAndName(nRow, "Path");
        m_count = int.Parse(data.GetDataByRowAndName(nRow, "Count"));
        m_lifeTime = float.Parse(data.GetDataByRowAndName(nRow, "LifeTime"));
    }

    /// <summary>
    /// Runtime state; starts as false and null and is set outside this class.
    /// </summary>
    public bool m_isExist = false;
    public Transform m_trans = null;
    public PrefabPool m_prefab = null;
}
