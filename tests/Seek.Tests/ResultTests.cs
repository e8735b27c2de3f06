/*
 * Exercises the end of a level: a finished round records the play, opens the win page on the
 * second UI and advances saved progress, and the page's next, replay, back and box buttons drive
 * what follows. ResultPrefabs registers the page prefabs that the popups clone, so each test that
 * opens a result page calls it before Enter. Win taps the remaining "TuTwo" targets and then waits
 * 0.75 s, the delay the first test shows the page needs: it is absent at 0.65 s and open at 0.75
 * s. Saved progress, keys and completion are read again after Relaunch and Boot to show they
 * persist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : SeekGameTest
{
    /// <summary>The win result, its progress dot, the box tip and the ad tip, as the prefabs hold them.</summary>
    static void ResultPrefabs()
    {
        GameObject win = Host.Prefab("Prefab/Game/Result_win");
        ResultViews v = win.AddComponent<ResultViews>();
        Node("bg", win.transform);
        v.m_BackBtn = Node("back", win.transform, typeof(Button));
        v.m_RePlayBtn = Node("replay", win.transform, typeof(Button));
        v.m_NextBtn = Node("next", win.transform, typeof(Button));
        Add<Text>("Text", v.m_NextBtn.transform);
        v.m_PassParent = Node("pass", win.transform);
        v.m_BoxBtn = Node("box", win.transform, typeof(Button));
        v.m_GuildBox = Node("guild", win.transform);
        // The guide box starts hidden, so the box test can see the win page switch it on for the
        // first opening and leave it off on later ones.
        v.m_GuildBox.SetActive(false);
        // The box button and the guide's own box each get both box animations, and the page shows
        // one per language; in English the box test expects the _EN one.
        foreach (Transform box in new[] { v.m_BoxBtn.transform, Node("box", v.m_GuildBox.transform).transform })
        {
            Node("Jiang_Box_Ani", box);
            Node("Jiang_Box_Ani_EN", box);
        }
        // openBox is the child the box test expects to be active after a box click.
        Node("openBox", v.m_BoxBtn.transform);
        // Each progress dot cloned under the pass parent carries a complete child, which the tests
        // read in order to count the finished levels of the mode.
        Node("complete", Host.Prefab("Prefab/Game/dian").transform);
        BoxTipViews tip = Host.Prefab("Prefab/Game/BoxTip").AddComponent<BoxTipViews>();
        tip.m_KeyNum = Add<Text>("num", tip.transform);
        tip.m_ChineseEffect = Node("cn", tip.transform);
        tip.m_EnglishEffect = Node("en", tip.transform);
        AdTipViews ad = Host.Prefab("Prefab/Tip/AdTip").AddComponent<AdTipViews>();
        ad.NumText = Add<Text>("num", ad.transform);
        ad.m_Nums = Add<Text>("nums", ad.transform);
        ad.m_TypeImages = new List<GameObject> { Node("health", ad.transform) };
        ad.m_Button = Node("ad", ad.transform, typeof(UnityAdsButton));
    }

    /// <summary>
    /// Taps indices from through 2, so the default taps all three; the 0.75 s run then lets the
    /// delayed win page open.
    /// </summary>
    void Win(int from = 0)
    {
        for (int i = from; i < 3; i++)
        {
            Tap("TuTwo", i);
        }
        Host.Run(0.75f);
    }

    ResultViews Result
    {
        // Null until a win page is open, which is how the tests see it open and close.
        get { return SecondUI.GetComponentInChildren<ResultViews>(); }
    }

    [Fact]
    public void AWinRecordsTheFinishOpensTheResultAdvancesProgressAndNextPlaysTheNextLevel()
    {
        ResultPrefabs();
        Enter(GameModleType.MODLE_COMMON);
        Host.Run(1.5f);
        for (int i = 0; i < 3; i++)
        {
            Tap("TuOne", i);
        }
        // The finish is recorded at the last tap, before the page opens, while common progress
        // still reads 1.
        Assert.Equal(1, User.getLastPlayRecord().iscomplect);
        Assert.Equal(1, User.getLocalInfoData()[0].common);
        Host.Run(0.65f);
        Assert.Null(Result);
        Host.Run(0.1f);
        // Progress advances when the page opens, from 1 to 2, which unlocks level index 1.
        Assert.Equal(2, User.getLocalInfoData()[0].common);
        Assert.Equal("Next", Result.m_NextBtn.transform.Find("Text").GetComponent<Text>().text);
        // Only the first of the three dots is complete after winning level index 0.
        Assert.Equal(new[] { true, false, false }, Result.m_PassParent.transform.Cast<Transform>().Select(d => d.Find("complete").gameObject.activeSelf));

        Result.m_NextBtn.GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Assert.Null(Result);
        // Level names here read theme-mode-level and count theme and level from one, so common
        // mode level index 1 loads 1-1-2.
        Assert.Equal("1-1-2(Clone)", Level.name);
        Assert.Equal(18, User.getHealthNum());
        Host.Run(1.5f);
        Assert.True(Game.isStartGame);
        Relaunch();
        Boot();
        Assert.Equal(2, User.getLocalInfoData()[0].common);
        Assert.Equal(1, User.getLastPlayRecord().level);
        AssertNoErrors();
    }

    [Fact]
    public void ProgressUnlocksOnlyFromTheLastUnlockedLevelAndTheLastLevelOpensTheNextMode()
    {
        Boot();
        DataControl data = ControlsBase<DataControl>.Instance;
        InfoDefine local = User.getLocalInfoData()[0];
        User.setCurrentTheme(0);
        // Each pair is a mode and a level for LocalInfoAddLevle. Starting from common 1, color 0
        // and memory 0: (1,0) raises common to 2, the repeat does nothing, (1,1) gives 3, (1,2) is
        // the mode's last level and opens color at 1, (2,0) and (2,1) raise color to 3, the
        // repeated (1,2) changes nothing, (2,2) opens memory at 1, (3,0) gives 2, and (3,2) is not
        // the last unlocked level, so it changes nothing.
        foreach (int[] step in new[] { new[] { 1, 0 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 1, 2 }, new[] { 2, 0 }, new[] { 2, 1 }, new[] { 1, 2 }, new[] { 2, 2 }, new[] { 3, 0 }, new[] { 3, 2 } })
        {
            User.setCurrentModle(step[0]);
            User.setCurrentLevel(step[1]);
            data.LocalInfoAddLevle();
        }
        Assert.Equal(new[] { 3, 3, 2 }, new[] { local.common, local.color, local.memory });
        Relaunch();
        Boot();
        local = User.getLocalInfoData()[0];
        Assert.Equal(new[] { 3, 3, 2 }, new[] { local.common, local.color, local.memory });
        AssertNoErrors();
    }

    [Fact]
    public void AtAModesLastLevelNextStartsTheNextModeAndAfterMemoryTheThemeIsComplete()
    {
        ResultPrefabs();
        // Level index 2 is the common mode's last level, so winning it opens color mode.
        Enter(GameModleType.MODLE_COMMON, level: 2);
        Host.Run(1.5f);
        Win();
        Assert.Equal(1, User.getLocalInfoData()[0].color);
        Assert.Equal("Color mode", Result.m_NextBtn.transform.Find("Text").GetComponent<Text>().text);
        Assert.True(Result.m_PassParent.transform.Cast<Transform>().All(d => d.Find("complete").gameObject.activeSelf));
        int stock = User.getHealthNum();
        // With no stamina the next button starts nothing, so mode and level stay at common index 2
        // after two clicks.
        User.setHealthNum(0);
        Result.m_NextBtn.GetComponent<Button>().onClick.Invoke();
        Result.m_NextBtn.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { 1, 2 }, new[] { User.getCurrentModle(), User.getCurrentLevel() });
        User.setHealthNum(stock);
        Result.m_NextBtn.GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Assert.Equal("1-2-1(Clone)", Level.name);
        // Next at a mode's last level moves to the next mode's first level, here mode 2 index 0.
        Assert.Equal(new[] { 2, 0 }, new[] { User.getCurrentModle(), User.getCurrentLevel() });

        User.setCurrentModle(GameModleType.MODLE_MEMORY);
        User.setCurrentLevel(2);
        Game.RePalyGame();
        Game.FirstModeTipBack();
        Host.Run(1.5f + 30.5f);
        Win();
        ResultViews result = Result;
        // After memory's last level there is no next mode, so next is hidden and replay and back
        // take the asserted positions.
        Assert.False(result.m_NextBtn.activeSelf);
        Assert.Equal(new Vector3(0, -240, 0), result.m_RePlayBtn.transform.localPosition);
        Assert.Equal(new Vector3(0, -94, 0), result.m_BackBtn.transform.localPosition);
        Assert.Equal(1, User.geteGameProgress()[0].isComplect);
        int health = User.getHealthNum();
        // Replaying the finished level through the game costs no stamina here.
        Game.NextLevleGame();
        Host.Step();
        Assert.Equal("1-3-3(Clone)", Level.name);
        Assert.Equal(health, User.getHealthNum());

        // Back starts the hall load, and the replay that follows changes neither the scene nor
        // stamina; the hall arrives between 0.55 s and 0.65 s.
        result.BackHall();
        result.RePalyGame();
        Host.Run(0.55f);
        Assert.Empty(Host.LoadedScenes.Skip(1));
        Host.Run(0.1f);
        Assert.Equal("SeekHall", Host.LoadedScenes.Last());
        Assert.Equal(health, User.getHealthNum());
        Relaunch();
        Boot();
        Assert.Equal(1, User.geteGameProgress()[0].isComplect);
        AssertNoErrors();
    }

    [Fact]
    public void ReplayWithoutHealthOpensTheAdTipAndWorksOnceHealthIsBack()
    {
        ResultPrefabs();
        Enter(GameModleType.MODLE_COMMON);
        Host.Run(1.5f);
        Win();
        User.setHealthNum(0);
        Result.RePalyGame();
        Result.NextLevel();
        Host.Run(0.2f);
        // When stamina is 0, both replay and next open the ad tip, and the level is not reloaded.
        Assert.Equal(2, Opened("AdTip"));
        Assert.Equal("1-1-1(Clone)", Level.name);
        User.setHealthNum(5);
        Result.RePalyGame();
        Host.Step();
        Assert.Null(Result);
        // A replay with stamina costs one, 5 to 4, and reloading the same level clears the finish
        // record.
        Assert.Equal(4, User.getHealthNum());
        Assert.Equal("1-1-1(Clone)", Level.name);
        Assert.Equal(0, User.getLastPlayRecord().iscomplect);
        AssertNoErrors();
    }

    [Fact]
    public void TheTimeLimitLosesOnceARoundAndReviveReopensIt()
    {
        Enter(GameModleType.MODLE_COMMON);
        SeenIceTip();
        Host.Run(1.5f);
        Tap("TuOne", 0);
        Tap("TuOne", 1);
        // Two of the three targets are found, then the run goes past the time limit.
        Host.Run(40.1f);
        Assert.Equal(1, Opened("Time_Up_Ani"));
        Assert.Equal(0, Opened("Result_lose"));
        // The failure report counts theme and level from zero (0-1-0), unlike the level names.
        Assert.Contains("FailLevel 0-1-0", Umeng.Analytics.Reports);
        Host.Run(1f);
        Assert.Equal(1, Opened("Result_lose"));
        // Calling lose and complete again after the lose page opens no second page of any kind.
        Game.LostGame();
        Game.ComplectGame();
        Host.Run(1.1f);
        // The product is 1 only when each page opened exactly once.
        Assert.Equal(1, Opened("Time_Up_Ani") * Opened("Result_lose"));
        Assert.Equal(0, Opened("Result_win"));
        Assert.Equal(0, User.getLastPlayRecord().iscomplect);

        Game.ReviveGame();
        Host.Step();
        Assert.True(Game.isStartGame);
        // Revive restarts the round with the used time back near zero.
        Assert.InRange(Used, 0f, 0.02f);
        Tap("TuOne", 2);
        Host.Run(0.75f);
        Assert.Equal(1, Opened("Result_win"));
        // A lose after the win opens no second time-up animation.
        Game.LostGame();
        Host.Run(1.1f);
        Assert.Equal(1, Opened("Time_Up_Ani"));
        AssertNoErrors();
    }

    [Fact]
    public void EachBoxOpeningOfALevelGrantsFewerKeysAndTheFirstClearsTheGuide()
    {
        ResultPrefabs();
        Enter(GameModleType.MODLE_COMMON);
        // One play-time record is seeded; its time counts the six openings and reads 6 after the
        // relaunch.
        User.setGamePalyTimes(new List<GamePlayTime> { new GamePlayTime { theme = 1, model = 1, level = 1 } });
        Host.Run(1.5f);
        Win();
        ResultViews result = Result;
        Assert.True(result.m_GuildBox.activeSelf);
        Assert.True(result.m_GuildBox.transform.Find("box/Jiang_Box_Ani_EN").gameObject.activeSelf);
        Assert.False(result.m_GuildBox.transform.Find("box/Jiang_Box_Ani").gameObject.activeSelf);

        List<string> keys = new List<string>();
        for (int i = 0; i < 6; i++)
        {
            if (i == 4)
            {
                // From the fifth opening on, the language is Chinese, so the tip shows its Chinese
                // effect.
                Host.Language = SystemLanguage.ChineseSimplified;
            }
            if (i > 0)
            {
                // Reopening the win page clones a new one on top; Last picks it, and the guide
                // stays hidden after the first opening.
                ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Game/Result_win");
                Host.Step();
                result = SecondUI.GetComponentsInChildren<ResultViews>().Last();
                Assert.False(result.m_GuildBox.activeSelf);
            }
            result.BoxClick();
            // The second click adds no tip, since six openings leave exactly six tips.
            result.BoxClick();
            Assert.True(result.m_BoxBtn.transform.Find("openBox").gameObject.activeSelf);
            Host.Step();
            BoxTipViews tip = SecondUI.GetComponentsInChildren<BoxTipViews>().Last();
            keys.Add(tip.m_KeyNum.text);
            Assert.Equal(i >= 4, tip.m_ChineseEffect.activeSelf);
            Assert.Equal(i < 4, tip.m_EnglishEffect.activeSelf);
        }
        // Keys fall with each opening of the same level: 10+4+3+2+1+1 = 21.
        Assert.Equal(new[] { "x10", "x4", "x3", "x2", "x1", "x1" }, keys);
        Assert.Equal(21, User.getKeyPropNum());
        Assert.Equal(6, SecondUI.GetComponentsInChildren<BoxTipViews>().Length);
        // The only errors allowed are the "Error: 1" entries this flow logs.
        Assert.All(Host.Errors, e => Assert.Equal("Error: 1", e));
        Relaunch();
        Boot();
        Assert.Equal(6, User.getGamePlayTimes()[0].time);
        Assert.False(Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_BOXGUILD, true));
        Assert.Equal(21, User.getKeyPropNum());
    }
}
