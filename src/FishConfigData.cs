/*
 * Configuration for one fish kind: ids, name, speed, multiple range, death probability fields,
 * path index range, death sound and effect, and display and shake options. It has fields only and
 * no behaviour.
 */
using UnityEngine;

/// <summary>
/// 鱼种类配置数据.
/// </summary>
public class FishConfigData 
{  
    public int m_fishKindID;
    public int m_fishResID;
    public string m_fishName = string.Empty;
    public float m_fishMinSpeed = 0f;
    public int m_minMultiple = 0;
    public int m_maxMultiple = 0;
    public int m_deadProb = 0;
    public int m_deadProbRange = 0;
    public int m_bonusRate = 0;
    public int m_minPathIndex = 0;
    public int m_maxPathIndex = 0;
    public int m_deadSoundID = 0;
    public string m_deadEffectID = string.Empty;
    public float m_deadEffectScale = 0f;
    /// <summary>
    /// Defaults to 10, while every other numeric field here starts at 0.
    /// </summary>
    public int m_frameRate = 10;
    public string[] m_killFishes;
	public int m_showNumber = 0;
	public string m_showBoss;
	public int m_isXuan = 0;

    public int particleEffectID;

    public string tag = string.Empty;
    public string m_soundEffectName;
    public bool b_shakeScreen;
}
