/*
 * Loads two JSON config tables, "info" and "languageinfo", through ConfigDataManager into
 * dictionaries keyed by themeid and wordid. It also hands the whole info list to
 * UserBaseInfoControl. Init must run only once, because a second run adds the same keys again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileDataManager : Util.Singleton<FileDataManager>
{
    public Dictionary<int, InfoDefine> m_DictInfoData = new Dictionary<int, InfoDefine>();
    public Dictionary<int, LanguageDefine> m_DictLanguageData = new Dictionary<int, LanguageDefine>();
    /// <summary>
    /// Outer key is the first decimal digit of an item id; each inner map goes from the full item
    /// id to its stored object.
    /// </summary>
    public Dictionary<int, Dictionary<int, object>> m_DictAllFileData = new Dictionary<int, Dictionary<int, object>>();

    public void Init()
    {
        LoadInfoData();
        LoadLanguageData();
    }
    private void LoadInfoData()
    {
        List<InfoDefine> ListInfoData = Util.Singleton<ConfigDataManager>.Instance.LoadJson<InfoDefine>("info");
        UserBaseInfoControl.Instance.setInfoData(ListInfoData);
        for (int i = 0; i < ListInfoData.Count; i++)
        {
            InfoDefine data = ListInfoData[i];
            // Dictionary.Add throws on a repeated key, so each themeid in the table must be
            // unique; the same holds for wordid below.
            m_DictInfoData.Add(ListInfoData[i].themeid, data);
        }
    }
    private void LoadLanguageData()
    {
        List<LanguageDefine> ListLanguageData = Util.Singleton<ConfigDataManager>.Instance.LoadJson<LanguageDefine>("languageinfo");

        for (int i = 0; i < ListLanguageData.Count; i++)
        {
            LanguageDefine data = ListLanguageData[i];
            m_DictLanguageData.Add(ListLanguageData[i].wordid, data);
        }
    }
    public T LoadDataByItemId<T>(int itemId)
    {
        int tagLv = itemId;
        string tmpStr = tagLv.ToString();
        tmpStr = tmpStr.Substring(0, 1);
        // The group is the leading digit of the id: item 30512 gives "3", so tag 3 selects the
        // inner map.
        tagLv = System.Int32.Parse(tmpStr);
        if (m_DictAllFileData.ContainsKey(tagLv))
        {
            // An unknown group returns default(T), but if the group exists and the id is not in
            // it, the indexer throws KeyNotFoundException.
            return (T)m_DictAllFileData[tagLv][itemId];
        }
        return default(T);
    }
}
