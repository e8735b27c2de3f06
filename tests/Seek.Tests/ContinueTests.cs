/*
 * Checks the continue prompt the hall opens from the last play record: which theme, mode and level
 * it selects, what it shows, and when it is skipped. ContinuTipPrefab registers a prefab wired the
 * way the inspector would wire it. Record writes the last play through setLastPlayRecord. Open
 * pops the prompt through PopDialogControl, runs a frame and returns the newest prompt.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContinueTests : HallTest
{
    ContinuTipViews m_Prefab;

    void ContinuTipPrefab()
    {
        Transform tip = Host.Prefab("Prefab/Hall/ContinuTip").transform;
        m_Prefab = tip.gameObject.AddComponent<ContinuTipViews>();
        m_Prefab.m_ThemeName = Add<Text>("name", tip);
        m_Prefab.m_Author = Add<Text>("author", tip);
        m_Prefab.m_ThemeContent = Add<Text>("content", tip);
        m_Prefab.m_ThemeBgTransform = Node("bg", tip).transform;
        m_Prefab.m_ProgressTransform = Node("dots", tip).transform;
        // Six dots each get an Image child, so the tests can check which dots the prompt shows and
        // which marks it lights.
        m_Prefab.m_ProgressList = Enumerable.Range(0, 6).Select(i => Node("dot" + i, m_Prefab.m_ProgressTransform)).ToList();
        foreach (GameObject dot in m_Prefab.m_ProgressList)
        {
            Node("Image", dot.transform);
        }
    }

    void Record(int theme, int model, int level, int complete)
    {
        User.setLastPlayRecord(new LastPlayRecord { theme = theme, model = model, level = level, iscomplect = complete });
    }

    ContinuTipViews Open()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Hall/ContinuTip");
        Host.Step();
        // Each Open adds another popup, so the last ContinuTipViews under Popups is the one just
        // opened.
        return Popups.GetComponentsInChildren<ContinuTipViews>().Last();
    }

    [Fact]
    public void AnUnfinishedLastPlayOpensTheContinuePromptWhichStartsTheGame()
    {
        ContinuTipPrefab();
        BuildHall();
        // The record for an unfinished theme 2, mode 2, level 1 is written before the hall starts.
        // The prompt opens on its own and sets the current theme, mode and level from it.
        Record(2, 2, 1, 0);
        StartHall();
        Host.Step();

        ContinuTipViews tip = Popup("ContinuTip").GetComponent<ContinuTipViews>();
        Assert.Equal(new[] { 2, 2, 1 }, new[] { User.getCurrentTheme(), User.getCurrentModle(), User.getCurrentLevel() });
        Assert.Equal(new[] { "Theme 3", "About theme 3", "Author 3" }, new[] { tip.m_ThemeName.text, tip.m_ThemeContent.text, tip.m_Author.text });
        Assert.Equal("theme3(Clone)", tip.m_ThemeBgTransform.GetChild(0).name);
        // Three dots are shown with the first two marked, and the dot row moves to x = 140.
        Assert.Equal(new[] { true, true, true, false, false, false }, tip.m_ProgressList.Select(d => d.activeSelf));
        Assert.Equal(new[] { true, true, false }, tip.m_ProgressList.Take(3).Select(d => d.transform.Find("Image").gameObject.activeSelf));
        Assert.Equal(140, tip.m_ProgressTransform.localPosition.x);

        // The first press loads nothing within 0.5 s. After a second press and 0.7 s more,
        // SeekGameSDK is loaded.
        tip.ContinuBtn();
        Host.Run(0.5f);
        Assert.Empty(Host.LoadedScenes);
        tip.ContinuBtn();
        Host.Run(0.7f);
        Assert.Equal(new[] { "SeekGameSDK" }, Host.LoadedScenes);
        AssertNoErrors();
    }

    [Fact]
    public void AFinishedLevelMovesOnToTheNextLevelOrTheNextMode()
    {
        ContinuTipPrefab();
        BuildHall();
        StartHall();
        Assert.Null(Popup("ContinuTip"));

        // Finished records move on. Mode 1 level 0 goes to level 1, and mode 1 level 2 goes to
        // mode 2 level 0, with only the first dot marked. Mode 3 level 2 stays where it is.
        Record(1, 1, 0, 1);
        Open();
        Assert.Equal(new[] { 1, 1, 1 }, new[] { User.getCurrentTheme(), User.getCurrentModle(), User.getCurrentLevel() });
        Record(1, 1, 2, 1);
        ContinuTipViews next = Open();
        Assert.Equal(new[] { 2, 0 }, new[] { User.getCurrentModle(), User.getCurrentLevel() });
        Assert.True(next.m_ProgressList[0].transform.Find("Image").gameObject.activeSelf);
        Assert.False(next.m_ProgressList[1].transform.Find("Image").gameObject.activeSelf);
        Record(1, 3, 2, 1);
        Open();
        Assert.Equal(new[] { 3, 2 }, new[] { User.getCurrentModle(), User.getCurrentLevel() });
        AssertNoErrors();
    }

    [Fact]
    public void NoPromptForAFinishedThemeOrAfterAGameAndNoGameWithoutHealth()
    {
        ContinuTipPrefab();
        AdTipPrefab();
        // A theme marked complete in the progress blocks the prompt at hall start. The game-back
        // flag blocks it too, even after the theme is marked unfinished again.
        Record(0, 1, 1, 0);
        User.geteGameProgress()[0].isComplect = 1;
        BuildHall();
        StartHall();
        Assert.Null(Popup("ContinuTip"));
        User.geteGameProgress()[0].isComplect = 0;
        User.setIsGameBack(true);
        Hall.startContinuSec();
        Host.Step();
        Assert.Null(Popup("ContinuTip"));

        // With zero health, ContinuBtn loads no scene and opens AdTip with m_Type 0.
        User.setHealthNum(0);
        ContinuTipViews tip = Open();
        tip.ContinuBtn();
        Host.Run(1f);
        Assert.Empty(Host.LoadedScenes);
        Assert.Equal(0, Popup("AdTip").GetComponent<AdTipViews>().m_Type);
        AssertNoErrors();
    }
}
