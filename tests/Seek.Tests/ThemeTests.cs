/*
 * Tests the theme view of the hall against a simulated host. Every test first calls OpenTheme,
 * which builds the hall, adds level items for three modes, starts the hall, clicks list item 3 and
 * runs the host for half a second. Each test then clicks buttons, calls theme methods or feeds
 * touches. It steps or runs the host clock and checks views, user data, popups, stored values and
 * loaded scenes. Levels, Shown and State read the level list and the active flags of named
 * children, and Swipe plays a one-finger drag. Every test calls AssertNoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThemeTests : HallTest
{
    /// <summary>The hall with theme 3 (index 2) opened from its list item.</summary>
    void OpenTheme()
    {
        BuildHall();
        // Level items for all three mode names are added between BuildHall and StartHall.
        foreach (string mode in new[] { "common", "color", "memory" })
        {
            LevelItems(3, mode);
        }
        StartHall();
        ListItems()[3].GetComponent<Button>().onClick.Invoke();
        Host.Run(0.5f);
    }

    Transform[] Levels()
    {
        // Children come back in hierarchy order. As the first test asserts, index 0 is the mode
        // chooser and 1 to 3 are the level items.
        return Theme.m_LevelContent.transform.Cast<Transform>().ToArray();
    }

    static bool[] Shown(Transform item, params string[] names)
    {
        // Flags come back in the order of the names. A missing child makes Transform.Find return
        // null, so this throws rather than yielding false.
        return names.Select(n => item.Find(n).gameObject.activeSelf).ToArray();
    }

    /// <summary>pressed, grey and lock of a mode button, and grey's x.</summary>
    static object[] State(GameObject button)
    {
        // Worked values from the tests: a locked color button gives {false, true, true} with grey
        // at -15, and an unlocked one gives {false, true, false} with grey at 3.
        return new object[] { Shown(button.transform, "pressed", "grey", "lock"), button.transform.Find("grey").localPosition.x };
    }

    [Fact]
    public void AThemeShowsItsModesAndLevelsAndAnOpenLevelStartsTheGameOnce()
    {
        OpenTheme();

        Assert.Equal(new[] { "Theme 3", "About theme 3", "Author 3" }, new[] { "Title", "IntroduceContent", "author" }.Select(n => Theme.m_Introduce.Find(n).GetComponent<Text>().text));
        Assert.Equal(new[] { "3", "3" }, new[] { Theme.m_FindPropNum.text, Theme.m_IcePropNum.text });
        Transform[] levels = Levels();
        Assert.Equal(new[] { "Choose(Clone)", "Levle_item_1(Clone)", "Levle_item_2(Clone)", "Levle_item_3(Clone)" }, levels.Select(l => l.name));
        Assert.Same(levels[0].Find("ChooseContent/color").gameObject, Theme.m_ColorBtn);
        Assert.True(Theme.m_NormalBtn.transform.Find("pressed").gameObject.activeSelf);
        // When the theme opens, color mode shows grey and lock with grey at x -15, and normal mode
        // is the pressed one.
        Assert.Equal(new object[] { new[] { false, true, true }, -15f }, State(Theme.m_ColorBtn));
        Assert.Equal(new[] { "1.", "2.", "3." }, levels.Skip(1).Select(l => l.Find("num").GetComponent<Text>().text));
        // Level 1 shows play only, while level 2 shows meng and lock.
        Assert.Equal(new[] { true, false, false }, Shown(levels[1], "play", "meng", "lock"));
        Assert.Equal(new[] { false, true, true }, Shown(levels[2], "play", "meng", "lock"));

        levels[1].Find("play").GetComponent<Button>().onClick.Invoke();
        levels[1].Find("startBtn").GetComponent<Button>().onClick.Invoke();
        // After 0.5 s no scene is loaded yet. Another 0.2 s loads SeekGameSDK exactly once,
        // although both play and startBtn were clicked.
        Host.Run(0.5f);
        Assert.Empty(Host.LoadedScenes);
        Host.Run(0.2f);
        Assert.Equal(new[] { "SeekGameSDK" }, Host.LoadedScenes);
        // The mode is 1 and the level is 0, so the level index starts at zero while the labels
        // start at "1.".
        Assert.Equal(new[] { 1, 0 }, new[] { User.getCurrentModle(), User.getCurrentLevel() });
        AssertNoErrors();
    }

    [Fact]
    public void LockedModesAndLevelsShowTipsAndAModeGuideOpensOnlyTheFirstTime()
    {
        // The lockTip prefab gets an Image child before the theme opens, because a later check
        // reads that child's y.
        Transform lockTip = Host.Prefab("Prefab/Tip/lockTip").transform;
        Node("Image", lockTip);
        AdTipPrefab();
        OpenTheme();

        Theme.m_ColorBtn.GetComponent<Button>().onClick.Invoke();
        Levels()[3].Find("meng").GetComponent<Button>().onClick.Invoke();
        // One step shows colorTip for the locked mode and lockTip for the locked level, and normal
        // mode stays pressed.
        Host.Step();
        Assert.NotNull(Popup("colorTip"));
        // The expected value is -1280 - 385 - 222 = -1887.
        Assert.Equal(-1280 - 385 - 222, Popup("lockTip").transform.Find("Image").localPosition.y);
        Assert.Equal("Levle_item_1(Clone)", Levels()[1].name);
        Assert.True(Theme.m_NormalBtn.transform.Find("pressed").gameObject.activeSelf);
        GameSet.m_gameTipState = false;
        Theme.m_MemoryBtn.GetComponent<Button>().onClick.Invoke();
        Levels()[3].Find("lock").GetComponent<Button>().onClick.Invoke();
        Host.Step();
        // With m_gameTipState false, clicking memory mode and level 3's lock brings the popup
        // count to 2.
        Assert.Equal(2, Popups.childCount);

        // The color entry of data index 2 (theme 3) is set to 2 and the view is rebuilt. After
        // that the color button loses its lock and grey moves to x 3.
        User.getLocalInfoData()[2].color = 2;
        Theme.StartTheme();
        Assert.Equal(new object[] { new[] { false, true, false }, 3f }, State(Theme.m_ColorBtn));
        Theme.m_ColorBtn.GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Assert.NotNull(Popup("colorGuildTip"));
        // The first click on the unlocked color mode opens colorGuildTip and stores false under
        // LOCAL_KEY_COLOR.
        Assert.False(Util.Singleton<LocalDataManager>.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_COLOR, true));
        Transform[] levels = Levels();
        // In color mode, levels 1 and 2 are playable and level 3 is not.
        Assert.Equal(new[] { true, true, false }, levels.Skip(1).Select(l => l.Find("play").gameObject.activeSelf));
        Assert.Equal(new object[] { new[] { false, true, false }, 3f }, State(Theme.m_NormalBtn));
        Assert.True(Theme.m_ColorBtn.transform.Find("pressed").gameObject.activeSelf);
        Theme.m_NormalBtn.GetComponent<Button>().onClick.Invoke();
        Theme.m_ColorBtn.GetComponent<Button>().onClick.Invoke();
        Host.Step();
        // The count stays at 3 after switching to normal and back to color, so the guide did not
        // open again.
        Assert.Equal(3, Popups.childCount);

        // With zero health, clicking level 2 opens AdTip within 1 s and loads no scene.
        User.setHealthNum(0);
        Levels()[2].Find("bg").GetComponent<Button>().onClick.Invoke();
        Host.Run(1f);
        Assert.NotNull(Popup("AdTip"));
        Assert.Empty(Host.LoadedScenes);
        AssertNoErrors();
    }

    [Fact]
    public void ComingBackFromAGameReopensThePlayedMode()
    {
        OpenTheme();
        // Memory progress is 1, the current mode is 3 and the game-back flag is set before
        // ReStart.
        User.getLocalInfoData()[2].memory = 1;
        User.setCurrentModle(3);
        User.setIsGameBack(true);

        Hall.ReStart();
        Host.Step();

        // The theme view sits at x 0 and the flag is cleared. Memory mode is pressed, only level 1
        // can be played, and Change_Mask_Open is shown.
        Assert.Equal(0, X(Hall.m_ThemeViews));
        Assert.False(User.getIsGameBack());
        Assert.True(Theme.m_MemoryBtn.transform.Find("pressed").gameObject.activeSelf);
        Assert.Equal(new[] { true, false, false }, Levels().Skip(1).Select(l => l.Find("play").gameObject.activeSelf));
        Assert.NotNull(Popup("Change_Mask_Open"));
        AssertNoErrors();
    }

    [Fact]
    public void ALikeGoesToTheServerAndItsReplySetsTheThumbTheSavesAndTheHallList()
    {
        OpenTheme();
        // The two calls run back to back, 1 then 0. The test expects the result to end liked with
        // a count of 1, both on the panel and on hall list item 3.
        Theme.onClickGoode(1);
        Theme.onClickGoode(0);

        Assert.True(Host.RunUntil(() => Theme.m_Introduce.Find("muzhihong").gameObject.activeSelf));
        Host.Step();
        // The server records the like for theme 3 under this device's identifier.
        Assert.True(Server.IsLiked(3, SystemInfo.deviceUniqueIdentifier));
        Assert.False(Theme.m_Introduce.Find("muzhihui").gameObject.activeSelf);
        Assert.Equal("1", Theme.m_Introduce.Find("Text").GetComponent<Text>().text);
        Assert.Equal("1", ListItems()[3].Find("Text").GetComponent<Text>().text);

        Theme.onClickGoode(0);
        // Unliking clears the server count and sets like info index 2 to status 0 and num 0.
        Assert.True(Host.RunUntil(() => Theme.m_Introduce.Find("muzhihui").gameObject.activeSelf));
        Assert.Equal(0, Server.LikeCount(3));
        Assert.Equal(new[] { 0, 0 }, new[] { User.getLikeInfo()[2].status, User.getLikeInfo()[2].num });
        Theme.onClickGoode(1);
        Assert.True(Host.RunUntil(() => Theme.m_Introduce.Find("muzhihong").gameObject.activeSelf));

        // Theme 4 shows its own count and thumb.
        ListItems()[4].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("0", Theme.m_Introduce.Find("Text").GetComponent<Text>().text);
        Assert.Equal(new[] { true, false }, Shown(Theme.m_Introduce, "muzhihui", "muzhihong"));
        AssertNoErrors();

        Relaunch();
        Boot();
        // After a relaunch and boot, the saved like info holds the last like: status 1 and num 1.
        Assert.Equal(new[] { 1, 1 }, new[] { User.getLikeInfo()[2].status, User.getLikeInfo()[2].num });

        // The list handed back to its owner stays whole.
        User.setLikeInfo(User.getLikeInfo());
        // The list has seven entries.
        Assert.Equal(7, User.getLikeInfo().Count);
    }

    [Fact]
    public void AnEdgeSwipeGoesBackToTheHallPastTheMiddleElseSpringsBack()
    {
        // The width is 1080, so the middle is at x 540.
        Host.ScreenWidth = 1080;
        Host.ScreenHeight = 1920;
        OpenTheme();
        ScrollRect scroll = Hall.m_LevelScroll.GetComponent<ScrollRect>();

        Swipe(300, 450, 450);
        // The drag from 300 to 450 leaves the hall at -180 and the theme at -1.
        Assert.Equal(new[] { -180f, -1f }, new[] { X(Hall.m_HallViews), X(Hall.m_ThemeViews) });

        Swipe(150, 480, 480);
        // Lifting at 480, short of 540, springs the theme back to 0. The theme view stays open and
        // vertical scrolling is still on.
        Assert.Equal(new[] { -180f, 0f }, new[] { X(Hall.m_HallViews), X(Hall.m_ThemeViews) });
        Assert.True(Theme.m_IsThemeView);
        Assert.True(scroll.vertical);

        Host.Touches.Add(new Touch(0, new Vector2(150, 900), TouchPhase.Began));
        Host.Step();
        Host.Touches.Add(new Touch(0, new Vector2(600, 900), TouchPhase.Moved));
        Host.Step();
        // Vertical scrolling is turned off while the drag is moving.
        Assert.False(scroll.vertical);
        Host.Run(0.2f);
        // After 0.2 s mid-drag, the hall is at -80 and the theme at 400.
        Assert.Equal(new[] { -80f, 400f }, new[] { X(Hall.m_HallViews), X(Hall.m_ThemeViews) });
        Host.Touches.Add(new Touch(0, new Vector2(600, 900), TouchPhase.Ended));
        Host.Run(0.3f);
        // Lifting at 600, past 540, moves the theme to 720 and the hall to 0. It also closes the
        // theme view and turns vertical scrolling back on.
        Assert.Equal(new[] { 0f, 720f }, new[] { X(Hall.m_HallViews), X(Hall.m_ThemeViews) });
        Assert.False(Theme.m_IsThemeView);
        Assert.True(scroll.vertical);
        AssertNoErrors();
    }

    /// <summary>A one-finger swipe from x0 moved to x1 and lifted at x2 (screen pixels), then the tweens' time.</summary>
    static void Swipe(float x0, float x1, float x2)
    {
        // The y stays at 900. Each phase gets its own step, so the host sees one phase per frame.
        Host.Touches.Add(new Touch(0, new Vector2(x0, 900), TouchPhase.Began));
        Host.Step();
        Host.Touches.Add(new Touch(0, new Vector2(x1, 900), TouchPhase.Moved));
        Host.Step();
        Host.Touches.Add(new Touch(0, new Vector2(x2, 900), TouchPhase.Ended));
        Host.Run(0.3f);
    }
}
