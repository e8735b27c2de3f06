using System.Collections.Generic;
using System;

/// <summary>
/// Class AdTimeDefine.
/// </summary>
public class AdTimeDefine
{
    /// <summary>
    /// The time
    /// </summary>
    public string time;
    /// <summary>
    /// The number
    /// </summary>
    public int num;
}

/// <summary>
/// Class GameProgress.
/// </summary>
[Serializable]
public class GameProgress
{
    /// <summary>
    /// The is lock
    /// </summary>
    public int isLock;
    /// <summary>
    /// The is complect
    /// </summary>
    public int isComplect;
}

/// <summary>
/// Class GameProgressList.
/// </summary>
[Serializable]
public class GameProgressList
{
    /// <summary>
    /// The game progress information
    /// </summary>
    public GameProgress[] GameProgressInfo;
}

/// <summary>
/// Class GamePlayTime.
/// </summary>
[Serializable]
public class GamePlayTime
{
    /// <summary>
    /// The theme
    /// </summary>
    public int theme;
    /// <summary>
    /// The model
    /// </summary>
    public int model;
    /// <summary>
    /// The level
    /// </summary>
    public int level;
    /// <summary>
    /// The time
    /// </summary>
    public int time;
}

/// <summary>
/// Class GamePlayTimeList.
/// </summary>
[Serializable]
public class GamePlayTimeList
{
    /// <summary>
    /// The game paly times
    /// </summary>
    public List<GamePlayTime> GamePalyTimes;
}

/// <summary>
/// Class LastPlayRecord.
/// </summary>
[Serializable]
public class LastPlayRecord
{
    /// <summary>
    /// The theme
    /// </summary>
    public int theme;
    /// <summary>
    /// The model
    /// </summary>
    public int model;
    /// <summary>
    /// The level
    /// </summary>
    public int level;
    /// <summary>
    /// The iscomplect
    /// </summary>
    public int iscomplect;
}

/// <summary>
/// Class LocalDataDefine.
/// </summary>
public class LocalDataDefine
{
    /// <summary>
    /// The loca l_ ke y_ use r_ SAVEDATA
    /// </summary>
    public static string LOCAL_KEY_USER_SAVEDATA = "SaveData";
    /// <summary>
    /// The loca l_ ke y_ use r_ ISFIRSTPLAY
    /// </summary>
	public static string LOCAL_KEY_USER_ISFIRSTPLAY = "IsFirstPlay";
    /// <summary>
    /// The loca l_ ke y_ freeads
    /// </summary>
    public static string LOCAL_KEY_FREEADS = "freeads";
    /// <summary>
    /// The loca l_ ke y_ TIME
    /// </summary>
    public static string LOCAL_KEY_TIME = "Time";
    /// <summary>
    /// The loca l_ ke y_ prop
    /// </summary>
    public static string LOCAL_KEY_PROP = "Prop";
    /// <summary>
    /// The loca l_ ke y_ good
    /// </summary>
    public static string LOCAL_KEY_GOOD = "Good";
    /// <summary>
    /// The loca l_ ke y_ effect
    /// </summary>
    public static string LOCAL_KEY_EFFECT = "effect";
    /// <summary>
    /// The loca l_ ke y_ music
    /// </summary>
    public static string LOCAL_KEY_MUSIC = "music";
    /// <summary>
    /// The loca l_ ke y_ shake
    /// </summary>
	public static string LOCAL_KEY_SHAKE = "shake";
    /// <summary>
    /// The loca l_ ke y_ tip
    /// </summary>
    public static string LOCAL_KEY_TIP = "tip";
    /// <summary>
    /// The loca l_ ke y_ color
    /// </summary>
    public static string LOCAL_KEY_COLOR = "color";
    /// <summary>
    /// The loca l_ ke y_ memory
    /// </summary>
    public static string LOCAL_KEY_MEMORY = "memory";
    /// <summary>
    /// The loca l_ ke y_ healt h_ up
    /// </summary>
    public static int LOCAL_KEY_HEALTH_UP = 20;
    /// <summary>
    /// The loca l_ ke y_ lognum
    /// </summary>
    public static string LOCAL_KEY_LOGINNUM = "loginnum";
    /// <summary>
    /// The loca l_ ke y_ notification
    /// </summary>
    public static string LOCAL_KEY_NOTIFICATION = "notification";
    /// <summary>
    /// The loca l_ ke y_ adtime
    /// </summary>
    public static string LOCAL_KEY_ADTIME = "adtime";
    /// <summary>
    /// The loca l_ gameprogress
    /// </summary>
    public static string LOCAL_GAMEPROGRESS = "gameprogress";
    /// <summary>
    /// The loca l_ gameplaytime
    /// </summary>
    public static string LOCAL_GAMEPLAYTIME = "gameplaytime";
    /// <summary>
    /// The loca l_ lastplayrecord
    /// </summary>
    public static string LOCAL_LASTPLAYRECORD = "lastplayrecord";
    /// <summary>
    /// The loca l_ firstplayice
    /// </summary>
    public static string LOCAL_FIRSTPLAYICE = "firstplayice";
    /// <summary>
    /// The loca l_ boxguild
    /// </summary>
    public static string LOCAL_BOXGUILD = "boxguild";
    /// <summary>
    /// The loca l_ pingfen
    /// </summary>
    public static string LOCAL_PINGFEN = "pingfen";
}
