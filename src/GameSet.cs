/*
 * Static game options shared across the whole process: music volume, music and effect toggles, tip
 * and shake flags, and the string keys used to save settings.
 */
using UnityEngine;


public class GameSet {

    //当前背景音乐音量
    public static float m_gameMusicVolume = 5.0f;

    /// <summary>
    /// The music toggles are floats starting at 1 rather than bools.
    /// </summary>
    public static float m_toggleMusicBG = 1f;

    public static float m_toggleMusicEffect = 1f;

    public static bool m_gameTipState = true;
    public static bool m_gameShakeState = false;

    //保存数据的key
    public static readonly string m_Key_MusicBG = "key_musicbg";
    public static readonly string m_Key_MusicEffect = "key_musiceffect";
    public static readonly string m_Key_MusicVolume = "key_musicvolume";
    public static readonly string m_Key_MusicEffectVolume = "key_musiceffectvolume";
    public static readonly string m_Key_Last_Weapon = "key_lastweapon";


}
