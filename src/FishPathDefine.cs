using System.Collections.Generic;
using UnityEngine;

public class FishPathData
{
	public int              m_pathIndex;                // 路径索引
	public int              m_nodeCount;                // 节点数量
    public float            m_pathLenght;	            // 路线总长度(世界坐标下的距离)
    /// <summary>
    /// These two flags are stored as ints rather than bools.
    /// </summary>
    public int              m_bForanePath;              // 是否是可重用的路径
    public int              m_bFixedPath;               // 是否是定点路径
    public List<Vector3>    m_nodeData = new List<Vector3>();  // 节点data
    public string           m_lastAmendTime = string.Empty;     // 最后修正时间
    /// <summary>
    /// -1 is the value until a real dispatch probability is assigned.
    /// </summary>
    public float            m_showActPert = -1.0f;              // 派遣概率
};

/// <summary>
/// This holds up to three rotations, each with an index, angle, point and plane. Planes default to
/// 1 and points to empty strings, so an unused slot never holds a null string.
/// </summary>
public class ArrayPathData
{
    public int m_pathIndex;                // 路径索引
    public float m_startPercentage;        // 开始位置百分比
    public float m_endPercentage;          // 结束位置百分比
	public int m_startTime;                // 开始时间
	public int m_durationTime;             // 时间段
	public int m_fishIndex;                // 鱼类型
	public int m_fishCount;                // 鱼数量
    public float m_fishSpeed;              // 速度
	public int m_lifeTimeEx;               // 生存时间
	public float m_lifeTimePert;           // 生存随机系数
	/// <summary>
	/// Defaults to 1, meaning unscaled, when no value is set.
	/// </summary>
	public float m_fishScale = 1f;         // 鱼区鱼统一缩放
	public string m_fishDir = string.Empty; // 鱼的显示方向的航向向量
	/// <summary>
	/// Each flip flag pairs with the mirror distance of the same axis below.
	/// </summary>
	public bool m_bFlipX;                  // XZ平面将坐标以X轴为镜像反射到Z轴的负方向
	public bool m_bFlipY;                  // YZ平面将坐标以Y轴为镜像反射到Z轴的负方向
	public bool m_bFlipZ;                  // XY平面将坐标以Z轴为镜像反射到Z轴的负方向
	public float m_flipX;                  // XZ平面镜像距离
	public float m_flipY;                  // YZ平面镜像距离
	public float m_flipZ;                  // XY平面镜像距离
	public float m_offsetX;                // 偏移
	public float m_offsetY;                // 偏移
	public float m_offsetZ;                // 偏移
	public int m_rotateIndex;              // 旋转1
	public int m_rotateAngle;              // 角度1
	public string m_rotatePoint = string.Empty;  // 旋转点1
	public int m_rotatePlane = 1;          // 旋转面1
	public int m_rotateIndex2;             // 旋转2
	public int m_rotateAngle2;             // 角度2
	public string m_rotatePoint2 = string.Empty; // 旋转点2
	public int m_rotatePlane2 = 1;         // 旋转面2
	public int m_rotateIndex3;             // 旋转3
	public int m_rotateAngle3;             // 角度3
	public string m_rotatePoint3 = string.Empty; // 旋转点3
	public int m_rotatePlane3 = 1;	       // 旋转面3
	public int m_handleOrder = 1;          // 处理优先级
};

/// <summary>
/// The field widths vary: byte, short and int. Any code that copies these values must keep each
/// field's type.
/// </summary>
public class CMD_Fish_Data
{
	public int dwFishID;                   // 鱼编号
	public short cbKind;                   // 鱼种类
	public short cbPathIndex;              // 路径索引
	public short wMultiple;                // 倍率
	public float fSpeed;                   // 速度
	public int dwTime;                     // 时间
	public byte cbMask;                    // 掩码
	public int sOffsetX;                   // X偏移
	public int sOffsetY;                   // Y偏移
	public int nDeflectedPointIndex;       // 偏移点索引
	public float fDeflectedAngle;          // 偏移角度				
	public float fScale;                   // 缩放比例
	public byte cbArrayIndex;              // 阵列索引
	public byte cbArrayPathIndex;          // 阵列路径索引
	public int nGroupID;				   // 派遣ID
	/// <summary>
	/// Stays null until it is assigned, so check it before reading array path fields.
	/// </summary>
	public ArrayPathData arrayPathData;    // 阵列路径数据
	public byte cbReverse;                 // 是否反向
};
