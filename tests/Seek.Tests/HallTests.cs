/*
 * Assembles the SeekHall scene in code with the base class's Node and Add helpers, registers the
 * prefabs the hall and theme views look up through Host.Prefab, and drives the views with frames
 * and simulated clicks to check their lists, locks, slides and pop-ups. Each test calls BuildHall
 * before StartHall, because StartHall steps the first frame, and the views' Start runs in that
 * frame. The base constructor starts a GameServer and points the update URL at it before Boot.
 * Dispose tears down the base state before it stops the server. Pop-ups are found as clones under
 * the Second_UI canvas, and list items are read as the theme content's children in sibling order.
 */
using System.Collections.Generic;
using System.Linq;
using SeekServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The SeekHall scene as the host builds it (hall, theme view, stamina label, pop-up canvas) and the prefabs its views look up.</summary>
public abstract class HallTest : GameTest
{
    /// <summary>
    /// xunit makes a new test class instance for each test, so each test gets its own server.
    /// </summary>
    protected readonly GameServer Server = new GameServer();
    protected HallViews Hall;
    protected ThemeViews Theme;
    protected Transform Popups;

    /// <summary>
    /// The server is started and AppConst.CheckUpdate_Url is set before Boot, so the update URL
    /// already names this server when Boot runs.
    /// </summary>
    protected HallTest()
    {
        Server.Start();
        AppConst.CheckUpdate_Url = Server.Url;
        Boot();
    }

    public override void Dispose()
    {
        base.Dispose();
        Server.Dispose();
    }

    /// <summary>Builds the scene; its Start runs in the next frame.</summary>
    protected void BuildHall()
    {
        // HallViews sits on the canvas root, and its two panels are child nodes. The slide tests
        // read the panels' local x positions through X.
        Transform canvas = Node("Canvas", null).transform;
        GameObject hallView = Node("HallViews", canvas);
        GameObject themeView = Node("ThemeViews", canvas);
        Hall = canvas.gameObject.AddComponent<HallViews>();
        Hall.m_HallViews = hallView;
        Hall.m_ThemeViews = themeView;
        Hall.m_KeyNum = Add<Text>("KeyNum", hallView.transform);
        Hall.m_ThemeScroll = Node("ThemeScroll", hallView.transform, typeof(ScrollRect)).transform;
        Hall.m_ThemeContent = Add<VerticalLayoutGroup>("Theme_Content", Hall.m_ThemeScroll);
        Hall.m_SettingTransform = Node("Setting", canvas).transform;
        // bigbg starts inactive. The settings test checks that OpenSetting shows it and
        // CloseSetting hides it again.
        Node("bigbg", Hall.m_SettingTransform).SetActive(false);
        // LevelScroll carries both ScrollRect and ThemeScrollRect under the theme panel. After
        // ReStart at a screen height of 1440 it is 1087 high.
        Hall.m_LevelScroll = Node("LevelScroll", themeView.transform, typeof(ScrollRect), typeof(ThemeScrollRect)).transform;

        Theme = themeView.AddComponent<ThemeViews>();
        Theme.m_LevelContent = Add<VerticalLayoutGroup>("LevleContent", Hall.m_LevelScroll);
        // ModeButtons returns the ChooseContent node, and its three mode buttons are then wired
        // into ThemeViews by name.
        Transform modes = ModeButtons(themeView.transform);
        Theme.m_NormalBtn = modes.Find("normal").gameObject;
        Theme.m_MemoryBtn = modes.Find("memory").gameObject;
        Theme.m_ColorBtn = modes.Find("color").gameObject;
        Theme.m_FindPropNum = Add<Text>("FindNum", themeView.transform);
        Theme.m_IcePropNum = Add<Text>("IceNum", themeView.transform);
        Theme.m_Introduce = Node("Introduce", themeView.transform).transform;
        // Introduce gets four Text children plus muzhihui and muzhihong, and muzhihong starts
        // inactive. The first test reads the Title text after it opens theme 3.
        foreach (string n in new[] { "Title", "IntroduceContent", "author", "Text" })
        {
            Add<Text>(n, Theme.m_Introduce);
        }
        Node("muzhihui", Theme.m_Introduce);
        Node("muzhihong", Theme.m_Introduce).SetActive(false);
        Theme.m_ZanEffect = Node("ZanEffect", Theme.m_Introduce, typeof(Text));
        Theme.m_ZanEffect.SetActive(false);
        Node("Back", themeView.transform, typeof(Button), typeof(ThemeBackBtn));

        // m_HealthText takes the transform of the separate HealthNum label, not the HealthTime
        // node's own Text.
        Node("HealthTime", canvas, typeof(Text), typeof(TimeHealth)).GetComponent<TimeHealth>().m_HealthText = Add<Text>("HealthNum", canvas).transform;
        Node("UnityAds", canvas, typeof(UnityAdsControl));
        // Popup searches only the direct children of Second_UI.
        Popups = Node("Second_UI", canvas).transform;

        // Registers theme_item_1 to theme_item_7 under Theme/<t>/ with the children the hall list
        // fills in and reads: name, zuozhe, Text, progress, progressText, lock, go and lockBtn.
        for (int t = 1; t <= 7; t++)
        {
            Transform item = Host.Prefab("Theme/" + t + "/theme_item_" + t).transform;
            item.gameObject.AddComponent<Button>();
            foreach (string n in new[] { "pic", "go", "lockBtn" })
            {
                Node(n, item, typeof(Button));
            }
            foreach (string n in new[] { "Text", "name", "zuozhe" })
            {
                Node(n, item, typeof(Text));
            }
            Node("progress", item, typeof(Image));
            Node("progressText", item, typeof(Text), typeof(TextProgress));
            Node("lock", item);
        }
        // QuickStarBtn is nested under MenuItem, which matches the MenuItem/QuickStarBtn path the
        // tests read from list item 0.
        Node("QuickStarBtn", Node("MenuItem", Host.Prefab("Prefab/Ui/Hall/QuickMenu").transform).transform, typeof(Button), typeof(QuickStartgame));
        // The Choose prefab gets the same three mode buttons as the theme panel. The returned
        // content is not needed here.
        ModeButtons(Host.Prefab("Prefab/Theme/Choose").transform);
    }

    /// <summary>Runs the hall's first frame and waits for the server time it asks for (a reply that came after a scene change would find no TimeHealth).</summary>
    protected void StartHall()
    {
        // Host.Step runs the frame in which the views' Start runs. RunUntil then keeps stepping
        // until the health log appears, and the assert fails if it never does.
        Host.Step();
        Assert.True(Host.RunUntil(() => Host.Logs.Contains("Log: healthNum:20")));
    }

    /// <summary>
    /// Each mode button gets pressed, grey and lock children. This same layout is built in the
    /// theme panel and in the Choose prefab.
    /// </summary>
    static Transform ModeButtons(Transform parent)
    {
        Transform content = Node("ChooseContent", parent).transform;
        foreach (string mode in new[] { "normal", "memory", "color" })
        {
            Transform b = Node(mode, content, typeof(Button), typeof(ModleBtnType)).transform;
            Node("pressed", b);
            Node("grey", b);
            Node("lock", b);
        }
        return content;
    }

    /// <summary>The three level items of a theme's mode (1-based theme).</summary>
    protected static void LevelItems(int theme, string mode)
    {
        // Paths follow Theme/<theme>/<mode>/Levle_item_<k> for k = 1..3, for example
        // Theme/2/memory/Levle_item_3.
        for (int k = 1; k <= 3; k++)
        {
            Transform item = Host.Prefab("Theme/" + theme + "/" + mode + "/Levle_item_" + k).transform;
            foreach (string n in new[] { "bg", "play", "startBtn" })
            {
                Node(n, item, typeof(Button));
            }
            Node("num", item, typeof(Text));
            Node("meng", item);
            Node("lock", item);
        }
    }

    /// <summary>
    /// Registers the AdTip prefab. Its AdTipViews is wired to two labels, a single health type
    /// image and an AdButton that carries UnityAdsButton.
    /// </summary>
    protected static void AdTipPrefab()
    {
        Transform tip = Host.Prefab("Prefab/Tip/AdTip").transform;
        AdTipViews views = tip.gameObject.AddComponent<AdTipViews>();
        views.NumText = Add<Text>("NumText", tip);
        views.m_Nums = Add<Text>("Nums", tip);
        views.m_TypeImages = new List<GameObject> { Node("health", tip) };
        views.m_Button = Node("AdButton", tip, typeof(Button), typeof(UnityAdsButton));
    }

    /// <summary>The pop-up of that prefab name open under Second_UI, or null.</summary>
    protected GameObject Popup(string name)
    {
        // An instantiated copy takes the prefab name plus (Clone). Transform.Find with a plain
        // name looks only at direct children, so a pop-up nested deeper is not found.
        Transform t = Popups.Find(name + "(Clone)");
        return t == null ? null : t.gameObject;
    }

    protected static float X(GameObject go)
    {
        // The view slides change local x, so tests compare panel positions through it.
        return go.transform.localPosition.x;
    }

    protected Transform[] ListItems()
    {
        // Enumerating a Transform yields its direct children in sibling order. Index 0 is the
        // quick menu, and in the default order index t is theme t.
        return Hall.m_ThemeContent.transform.Cast<Transform>().ToArray();
    }
}

public class HallTests : HallTest
{
    [Fact]
    public void TheHallListsTheThemesAndAnUnlockedThemeOpensTheThemeView()
    {
        // The data is changed after BuildHall and before StartHall, so the list built in the first
        // frame already shows color 2 and 4 likes on entry 2, which is theme 3.
        BuildHall();
        User.getLocalInfoData()[2].color = 2;
        User.getLikeInfo()[2].num = 4;
        StartHall();
        Host.Run(1.5f);

        Transform[] items = ListItems();
        Assert.Equal(new[] { "QuickMenu(Clone)" }.Concat(Enumerable.Range(1, 7).Select(t => "theme_item_" + t + "(Clone)")), items.Select(i => i.name));
        // Index 0 holds the quick menu, so items[3] is theme_item_3, the item carrying entry 2's
        // data.
        Transform third = items[3];
        Assert.Equal(new[] { "Theme 3", "Author 3", "4", "25%" }, new[] { "name", "zuozhe", "Text", "progressText" }.Select(n => third.Find(n).GetComponent<Text>().text));
        Assert.Equal(0.25f, third.Find("progress").GetComponent<Image>().fillAmount, 3);
        // Skip(1) drops the quick menu. The lock node is expected shown on themes 1, 2, 5, 6 and 7
        // and hidden on themes 3 and 4.
        Assert.Equal(new[] { true, true, false, false, true, true, true }, items.Skip(1).Select(i => i.Find("lock").gameObject.activeSelf));
        Assert.Equal("0", Hall.m_KeyNum.text);
        Assert.Equal(new Vector2(720, 1180), Hall.m_ThemeScroll.GetComponent<RectTransform>().sizeDelta);
        // 63 entries fit 7 themes × 3 modes × 3 levels. The next test checks their order.
        Assert.Equal(63, User.getGamePlayTimes().Count);
        Assert.Null(Popup("ContinuTip"));
        // QuickStarBtn stays hidden with the channel type this test leaves unchanged. The settings
        // test sets channel_type to 2 and finds it shown.
        Assert.False(items[0].Find("MenuItem/QuickStarBtn").gameObject.activeSelf);

        // Clicking go on theme 3 selects theme index 2, opens the theme view and sets the
        // back-button type to 3. After 0.5 s the hall panel is at x = -180 and the theme panel at
        // -1.
        third.Find("go").GetComponent<Button>().onClick.Invoke();
        Host.Run(0.5f);

        Assert.Equal(2, User.getCurrentTheme());
        Assert.True(Theme.m_IsThemeView);
        Assert.Equal(3, BackButtonContrils.type);
        Assert.Equal(new[] { -180f, -1f }, new[] { X(Hall.m_HallViews), X(Hall.m_ThemeViews) });
        Assert.Equal("Theme 3", Theme.m_Introduce.Find("Title").GetComponent<Text>().text);
        AssertNoErrors();
    }

    [Fact]
    public void ReStartFollowsTheRanksAndTheScreenAndSeedsPlayTimesOnlyOnce()
    {
        BuildHall();
        StartHall();
        List<GamePlayTime> seeded = User.getGamePlayTimes();
        // Entry 8 is theme 1, model 3, level 3, and entry 62 is theme 7. This fits an order by
        // theme, then model, then level: (1-1)·9 + (3-1)·3 + (3-1) = 8, and (7-1)·9 + 2·3 + 2 =
        // 62.
        Assert.Equal(new[] { 1, 3, 3, 7 }, new[] { seeded[8].theme, seeded[8].model, seeded[8].level, seeded[62].theme });
        // rankid 7 on entry 0 and rankid 1 on entry 6 move theme 7 to the top of the list (index
        // 1) and theme 1 to the bottom (index 7), while theme 2 stays at index 2.
        User.getInfoData()[0].rankid = 7;
        User.getInfoData()[6].rankid = 1;
        // A taller screen grows the theme scroll from 1180 to 1340 high.
        Host.ScreenHeight = 1440;

        Hall.ReStart();
        Host.Step();

        // The same list instance means ReStart kept the play times seeded by the first start.
        // LOGINNUM still reads 1 after ReStart.
        Assert.Same(seeded, User.getGamePlayTimes());
        Assert.Equal(1, Util.Singleton<LocalDataManager>.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_LOGINNUM, 0));
        Transform[] items = ListItems();
        Assert.Equal(new[] { "theme_item_7(Clone)", "theme_item_2(Clone)", "theme_item_1(Clone)" }, new[] { 1, 2, 7 }.Select(i => items[i].name));
        Assert.Equal("Theme 7", items[1].Find("name").GetComponent<Text>().text);
        Assert.Equal(new Vector2(720, 1340), Hall.m_ThemeScroll.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(720, 1087), Hall.m_LevelScroll.GetComponent<RectTransform>().sizeDelta);
        AssertNoErrors();
    }

    [Fact]
    public void ALockedThemeAsksForItsKeysAndUnlockingSpendsThemAndOpensIt()
    {
        BuildHall();
        // KeyTipViews takes its message label from the same tip Text that the test reads later.
        Text keyTip = Add<Text>("tip", Host.Prefab("Prefab/Tip/KeyTip").transform);
        keyTip.gameObject.AddComponent<KeyTipViews>().m_TipKey = keyTip;
        // LockViews and LockSuceess each get an icon node. The unlock view places a theme2 icon
        // under its icon node, as checked below.
        Transform lockViews = Host.Prefab("Prefab/Key/LockViews").transform;
        KeyViews key = lockViews.gameObject.AddComponent<KeyViews>();
        key.m_TipText = Add<Text>("tip", lockViews);
        key.m_Icon = Node("icon", lockViews).transform;
        GameObject success = Host.Prefab("Prefab/Key/LockSuceess");
        success.AddComponent<LockSuceess>().m_Icon = Node("icon", success.transform).transform;
        StartHall();

        // Theme 2 (list index 2) needs 5 keys. With none held, clicking lock opens only KeyTip,
        // not LockViews, and the theme view stays closed.
        ListItems()[2].Find("lock").GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Assert.Null(Popup("LockViews"));
        Assert.Equal("You need 5 more keys", Popup("KeyTip").GetComponentInChildren<Text>().text);
        Assert.False(Theme.m_IsThemeView);

        // With 7 keys held, lockBtn opens LockViews instead. ClickLock spends 5 keys, which leaves
        // 2 and hides theme 2's lock, and the list keeps its 8 items.
        User.AddKeyProp(7);
        ListItems()[2].Find("lockBtn").GetComponent<Button>().onClick.Invoke();
        Host.Step();
        KeyViews open = Popup("LockViews").GetComponent<KeyViews>();
        Assert.Equal("Need <color=#fc5e10>5</color> keys to unclock new theme", open.m_TipText.text);
        Assert.Equal("theme2(Clone)", open.m_Icon.GetChild(0).name);

        open.ClickLock();
        Host.Step();
        Assert.Equal(2, User.getKeyPropNum());
        Assert.Equal("2", Hall.m_KeyNum.text);
        Assert.False(ListItems()[2].Find("lock").gameObject.activeSelf);
        Assert.Equal(8, ListItems().Length);
        // StartClick on the success pop-up opens theme index 1, which is theme 2.
        Popup("LockSuceess").GetComponent<LockSuceess>().StartClick();
        Assert.True(Theme.m_IsThemeView);
        Assert.Equal(1, User.getCurrentTheme());

        // Theme 4 is opened for unlocking through Hall.lockKey directly. The test removes one key
        // after the pop-up opens, and ClickLock then marks progress entry 4 unlocked with the
        // count at 19.
        User.setCurrentTheme(4);
        User.setLockChooseTheme(4);
        User.AddKeyProp(18);
        Hall.lockKey(4);
        Host.Step();
        User.AddKeyProp(-1);
        Popups.GetComponentsInChildren<KeyViews>().Last().ClickLock();
        Assert.Equal(0, User.geteGameProgress()[4].isLock);
        Assert.Equal(19, User.getKeyPropNum());
        AssertNoErrors();

        // After a relaunch and Boot, saved progress reads unlocked for entries 0 and 4 and locked
        // for entries 1 to 3, and the key count of 19 is kept.
        Relaunch();
        Boot();
        Assert.Equal(new[] { 0, 1, 1, 1, 0 }, User.geteGameProgress().Take(5).Select(p => p.isLock));
        Assert.Equal(19, User.getKeyPropNum());
    }

    [Fact]
    public void SettingsSlideAndShopAboutBackAndQuickStartAnswer()
    {
        // channel_type 2 is set before the scene is built, and with it the quick start button
        // shows after the first frame.
        AppConst.channel_type = 2;
        BuildHall();
        Host.Prefab("Prefab/About/About").AddComponent<AboutViews>();
        StartHall();
        GameObject quick = ListItems()[0].Find("MenuItem/QuickStarBtn").gameObject;
        Assert.True(quick.activeSelf);
        quick.GetComponent<Button>().onClick.Invoke();

        // 0.7 s lets each slide finish. Opening gives back type 4, hall x 180 and settings x -650.
        // Closing gives type 2, hall x 0 and settings x -852.
        Hall.OpenSetting();
        Host.Run(0.7f);
        Assert.Equal(4, BackButtonContrils.type);
        Assert.True(Hall.m_SettingTransform.Find("bigbg").gameObject.activeSelf);
        Assert.Equal(new[] { 180f, -650f }, new[] { X(Hall.m_HallViews), X(Hall.m_SettingTransform.gameObject) });
        Hall.CloseSetting();
        Host.Run(0.7f);
        Assert.Equal(2, BackButtonContrils.type);
        Assert.False(Hall.m_SettingTransform.Find("bigbg").gameObject.activeSelf);
        Assert.Equal(new[] { 0f, -852f }, new[] { X(Hall.m_HallViews), X(Hall.m_SettingTransform.gameObject) });

        // Shop opens the shop and AdRemove pop-ups. About is the only entry in m_SecondType until
        // OnClose; after that the list is empty and the pop-up is gone a frame later.
        Hall.ClickShop();
        Hall.ClickAbout();
        Host.Step();
        Assert.NotNull(Popup("shop"));
        Assert.NotNull(Popup("AdRemove"));
        GameObject about = Popup("About");
        Assert.Equal(new[] { about }, BackButtonContrils.m_SecondType);
        about.GetComponent<AboutViews>().OnClose();
        Host.Step();
        Assert.Empty(BackButtonContrils.m_SecondType);
        Assert.Null(Popup("About"));

        // Going back from theme 2 restores back type 2 and puts the theme panel at x 720, beside
        // the hall at 0.
        Hall.ClickThem(2);
        Host.Run(0.5f);
        Hall.BackHall();
        Host.Run(0.5f);
        Assert.Equal(2, BackButtonContrils.type);
        Assert.False(Theme.m_IsThemeView);
        Assert.Equal(new[] { 0f, 720f }, new[] { X(Hall.m_HallViews), X(Hall.m_ThemeViews) });

        // With FREEADS false, RefreshQuickMenu hides the quick start button again.
        Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, false);
        Hall.RefreshQuickMenu();
        Assert.False(quick.activeSelf);
        AssertNoErrors();
    }
}
