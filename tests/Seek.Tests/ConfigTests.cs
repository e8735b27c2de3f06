/*
 * Boots the game and checks what the config tables load into UserBaseInfoControl, FileDataManager
 * and DictMgr. It also checks how word lookups follow the host's system language. Loading the CSV
 * tables a second time in the same launch is refused with a duplicate-key error, while a relaunch
 * lets them load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTests : GameTest
{
    [Fact]
    public void ThemesAndWordsLoadFromTheConfigFiles()
    {
        Boot();

        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, User.getInfoData().Select(t => t.themeid));
        // Themes 1 to 7 come with key values rising in steps of 5, from 0 to 30.
        Assert.Equal(new[] { 0, 5, 10, 15, 20, 25, 30 }, User.getInfoData().Select(t => t.key));
        FileDataManager files = Util.Singleton<FileDataManager>.Instance;
        Assert.Equal(301, files.m_DictInfoData[3].nameid);
        Assert.Equal("Theme 3", User.getLanguageStr(files.m_DictInfoData[3].nameid));
        Assert.Equal("info", Util.Singleton<ConfigDataManager>.Instance.getJsonFile("Info"));

        DictMgr.Instance.LoadInfoData();
        Assert.Equal(703, DictMgr.Instance.m_DictInfoData[7].authorId);
        AssertNoErrors();
    }

    [Fact]
    public void WordsFollowTheSystemLanguageAndTablesLoadOnce()
    {
        Boot();
        foreach (SystemLanguage chinese in new[] { SystemLanguage.Chinese, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional })
        {
            Host.Language = chinese;
            // All three Chinese variants map to the same word, and Japanese gets "Next" for id 21.
            // Ids 0 and -1 both give an empty string.
            Assert.Equal("主题1", User.getLanguageStr(101));
        }
        Host.Language = SystemLanguage.Japanese;
        Assert.Equal("Next", User.getLanguageStr(21));
        Assert.Equal("", User.getLanguageStr(0));
        Assert.Equal("", User.getLanguageStr(-1));
        AssertNoErrors();

        // Tables already loaded by Boot make this reload fail, leaving m_bLoadOverCsv false and
        // one "same key" error.
        DictMgr.Instance.LoadCSVData();
        Assert.False(DictMgr.Instance.m_bLoadOverCsv);
        Assert.Contains("same key", Assert.Single(Host.Errors));

        // Relaunch clears the static tables, so User.Init followed by a CSV load succeeds and
        // still gives 7 themes.
        Relaunch();
        User.Init();
        DictMgr.Instance.LoadCSVData();
        Assert.True(DictMgr.Instance.m_bLoadOverCsv);
        Assert.Equal(7, User.getInfoData().Count);
    }
}
