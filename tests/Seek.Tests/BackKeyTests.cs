/*
 * Drives BackButtonContrils with Escape presses in a booted game on the Android platform and
 * checks what each press closes. Popups stacked under the Second_UI node held in m_Ui close first,
 * then the setting panel, and last the host records an exit call. Escape and OpenAbout each run
 * one frame, so the controller reacts between assertions. The tests read the controller's static
 * type and m_SecondType directly, and they also set type by hand to choose a mode.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 14: the Android back key (Escape) in BackButtonContrils.</summary>
public class BackKeyTests : GameTest
{
    Transform m_Ui;

    /// <summary>
    /// The About prefab gets an AboutViews component here so that OpenAbout creates a working,
    /// closable popup under m_Ui.
    /// </summary>
    public BackKeyTests()
    {
        Boot();
        Host.Platform = RuntimePlatform.Android;
        Add<BackButtonContrils>("BackButton", null);
        m_Ui = Node("Second_UI", null).transform;
        Host.Prefab("Prefab/About/About").AddComponent<AboutViews>();
    }

    static void Escape()
    {
        // The key is queued as pressed and one frame is run, so the controller's frame update sees
        // it.
        Host.KeysDown.Add(KeyCode.Escape);
        Host.Step();
    }

    static void OpenAbout()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/About/About");
        Host.Step();
    }

    /// <summary>The hall's inspector fields; its own Start (job 4) is kept from running.</summary>
    static HallViews Hall()
    {
        HallViews hall = Add<HallViews>("HallViews", null);
        hall.enabled = false;
        hall.m_HallViews = Node("Hall", null);
        hall.m_ThemeViews = Node("Theme", null);
        hall.m_SettingTransform = Node("Setting", null).transform;
        // The bigbg child is the object the third Escape in the first test is expected to hide.
        Node("bigbg", hall.m_SettingTransform);
        Add<ThemeViews>("ThemeViews", null);
        return hall;
    }

    [Fact]
    public void BackClosesTheNewestPopupThenSettingsThenExits()
    {
        // Two About popups open on top of the setting panel, and m_SecondType holds one entry per
        // popup.
        HallViews hall = Hall();
        hall.OpenSetting();
        OpenAbout();
        OpenAbout();
        Assert.Equal(2, BackButtonContrils.m_SecondType.Count);

        // The first press closes only the newest popup, leaving one child and one entry. The
        // second press empties both and sets type to 4.
        Escape();
        Assert.Equal(1, m_Ui.childCount);
        Assert.Single(BackButtonContrils.m_SecondType);
        Escape();
        Assert.Equal(0, m_Ui.childCount);
        Assert.Equal(4, BackButtonContrils.type);

        // With no popups left, the press acts on the setting panel. Type becomes 2, bigbg is
        // hidden, and after 0.7 s the setting transform sits at x = -852 with no Android call yet.
        Escape();
        Assert.Equal(2, BackButtonContrils.type);
        Assert.False(hall.m_SettingTransform.Find("bigbg").gameObject.activeSelf);
        Host.Run(0.7f);
        Assert.Equal(-852f, hall.m_SettingTransform.localPosition.x);
        Assert.Empty(Host.AndroidCalls);

        // One more press in that state sends exactly one exit call to the current activity.
        Escape();
        Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity.ExitClick()" }, Host.AndroidCalls);
        AssertNoErrors();
    }

    [Fact]
    public void BackActsOnlyOnAndroidAndByMode()
    {
        HallViews hall = Hall();
        // On a desktop platform the press is ignored, so the popup stays open.
        Host.Platform = RuntimePlatform.LinuxPlayer;
        OpenAbout();
        Escape();
        Assert.Equal(1, m_Ui.childCount);

        Host.Platform = RuntimePlatform.Android;
        // Back on Android, the popup closes through its own OnClose. The theme mode is then forced
        // by setting m_IsThemeView and type 3.
        m_Ui.GetChild(0).GetComponent<AboutViews>().OnClose();
        ThemeViews.Instance.m_IsThemeView = true;
        BackButtonContrils.type = 3;
        Escape();
        Assert.Equal(2, BackButtonContrils.type);
        Assert.False(ThemeViews.Instance.m_IsThemeView);
        // After 0.5 s the theme view rests at x = 720.
        Host.Run(0.5f);
        Assert.Equal(720f, hall.m_ThemeViews.transform.localPosition.x);

        // Neither channel_type 2 nor type 1 produces an Android call.
        AppConst.channel_type = 2;
        Escape();
        BackButtonContrils.type = 1;
        Escape();
        Assert.Empty(Host.AndroidCalls);
        AssertNoErrors();
    }

    [Fact]
    public void InAGameBackOpensTheMenuAndClosingAPopupResumes()
    {
        // This test enters SeekGame and builds the controller and Second_UI there, replacing the
        // m_Ui the constructor set.
        Util.Singleton<SceneManager>.Instance.LoadSceneAsync("SeekGame");
        Host.Step();
        Add<BackButtonContrils>("BackButton", null);
        m_Ui = Node("Second_UI", null).transform;
        GameViews game = Add<GameViews>("GameViews", null);
        game.enabled = false;
        game.m_StopGameObject = Node("Stop", null);
        game.isStartGame = true;
        Host.Prefab("Prefab/Setting/GameMenu").AddComponent<GameMenuViews>();

        // With type 5 and a running game, the press shows the stop object, clears isStartGame and
        // opens GameMenu.
        BackButtonContrils.type = 5;
        Escape();
        Assert.True(game.m_StopGameObject.activeSelf);
        Assert.False(game.isStartGame);
        Assert.Equal("GameMenu(Clone)", m_Ui.GetChild(0).name);

        // An About popup opens over the menu. Escape closes it and leaves the menu as the one
        // child, but still hides the stop object and restarts the game.
        OpenAbout();
        Escape();
        Assert.Equal(1, m_Ui.childCount);
        Assert.False(game.m_StopGameObject.activeSelf);
        Assert.True(game.isStartGame);
        AssertNoErrors();
    }
}
