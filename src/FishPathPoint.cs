/*
 * Stores one sampled point of a fish path: its position, its direction in both radians and
 * degrees, its segment length and the running length from the start.
 */
using UnityEngine;

/// <summary>
/// 鱼的路径数据.
/// 角度方向：
///       1
/// 
///  2    0    3
/// 
///       4
/// </summary>
public class FishPathPoint  
{
    public float m_radianDir;
    public float m_angleDir;
    public float m_length;
    public float m_totalLength; //鱼在开始位置到当前点的总长度
    public float m_posX;
    public float m_posY;
}
