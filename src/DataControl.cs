/*
 * Tracks level progress for the current theme and mode. It compares the player's current level
 * with two per-theme records from UserBaseInfoControl: the full info data and the local progress
 * data. GetInfoLevel and GetLocalInfoLevel read the field that matches the mode. LocalInfoAddLevle
 * either advances local progress through AddLevle or, at the last level, sets another mode's local
 * entry to 1. Every path that changes data then persists it through SaveDataManager.
 */
using UnityEngine;
using XLua;
using Util;

[Hotfix(HotfixFlag.Stateless)]
public class DataControl : ControlsBase<DataControl> {
    public DataControl()
    {

    }

    public void LocalInfoAddLevle()
    {
        // Example: info common is 10, local common is 3 and the current level is 2. Since 2 < 9
        // and 2 == 3 - 1, AddLevle raises local common to 4. Replaying level 1 fails the inner
        // check, so nothing changes.
        if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel() < GetInfoLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(), ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()) - 1)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentLevel() == GetLocalInfoLevel(ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme(), ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle()) - 1)
                AddLevle();
        }
        else
        {
            // Reached when the current level is the info data's last one (level >= count - 1).
            InfoDefine cdLocalInfo = ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()];
            InfoDefine cdInfo = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()];
            // Finishing the last common level sets local color to 1 if it is still at or below 0
            // and the info data has color levels.
            if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() == GameModleType.MODLE_COMMON && cdLocalInfo.color <= 0 && cdInfo.color > 0)
            {
                cdLocalInfo.color = 1;
            }
            // In color mode, memory is set to 1 in the same way.
            if (ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle() == GameModleType.MODLE_COLOR && cdLocalInfo.memory <= 0 && cdInfo.memory > 0)
            {
                cdLocalInfo.memory = 1;
            }
            Singleton<SaveDataManager>.Instance.SaveData();
        }
    }

    /// <summary>
    /// Reads the theme's level count for the given mode from the info data; an unrecognised mode
    /// returns 0.
    /// </summary>
    public int GetInfoLevel(int theme,int model)
    {
        InfoDefine cdInfo = ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[theme];
        int level = 0;
        if (model == GameModleType.MODLE_COMMON)
        {
            level = cdInfo.common;
        }
        else if (model == GameModleType.MODLE_MEMORY)
        {
            level = cdInfo.memory;
        }
        else if (model == GameModleType.MODLE_COLOR)
        {
            level = cdInfo.color;
        }
        return level;
    }

    /// <summary>
    /// Reads the same field as GetInfoLevel, but from the local progress record.
    /// </summary>
    public int GetLocalInfoLevel(int theme, int model)
    {
        InfoDefine localData = ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[theme];
        int level = 0;
        if (model == GameModleType.MODLE_COMMON)
        {
            level = localData.common;
        }
        else if (model == GameModleType.MODLE_MEMORY)
        {
            level = localData.memory;
        }
        else if (model == GameModleType.MODLE_COLOR)
        {
            level = localData.color;
        }
        return level;
    }

    /// <summary>
    /// Increments the current mode's field on the current theme's local record, then saves; an
    /// unrecognised mode changes nothing but still saves.
    /// </summary>
    public void AddLevle()
    {
        InfoDefine localData = ControlsBase<UserBaseInfoControl>.Instance.getLocalInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme()];
        int model = ControlsBase<UserBaseInfoControl>.Instance.getCurrentModle();
        if (model == GameModleType.MODLE_COMMON)
        {
            localData.common++;
        }
        else if (model == GameModleType.MODLE_MEMORY)
        {
            localData.memory++;
        }
        else if (model == GameModleType.MODLE_COLOR)
        {
            localData.color++;
        }
        Singleton<SaveDataManager>.Instance.SaveData();
    }
}
