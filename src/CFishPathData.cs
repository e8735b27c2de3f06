/*
 * Holds one fish path: its id, total length, point count, raw 2D points and computed FishPathPoint
 * entries. Both lists start empty, not null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 鱼对应的路径数据.
/// 如果不为空(有N个点的数据)，使用NxN
/// </summary>
public class CFishPathData 
{  
    public int m_pathId;
    public float m_totalLength;
    public int m_pointCount;
    public List<Vector2> m_pathPointList = new List<Vector2>();
    public List<FishPathPoint> m_pathList = new List<FishPathPoint>();
}
