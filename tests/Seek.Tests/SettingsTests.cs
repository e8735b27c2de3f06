/*
 * Checks the settings panel and the in-round game menu. Each toggle writes its choice under two
 * PlayerPrefs keys and into GameSet, and sets the volumes of the AudioManager sources. A later
 * boot loads the saved choices into the toggles without writing them again. Settings builds the
 * panel on any root, so the same builder serves a loose node and the GameSetting prefab that the
 * menu opens. The menu test follows the round through pause, resume and the return to the hall.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : RoundSceneTest
{
    /// <summary>The settings panel on root: its four toggles (the tip toggle optional) and the click sounds added to them.</summary>
    static SettingViews Settings(GameObject root, bool tip = true)
    {
        SettingViews s = root.AddComponent<SettingViews>();
        s.m_BgMusic = Add<Toggle>("Music", root.transform);
        s.m_Sound = Add<Toggle>("Sound", root.transform);
        s.m_Shake = Add<Toggle>("Shake", root.transform);
        // Without a tip toggle, States reads the tip as off.
        s.m_Tip = tip ? Add<Toggle>("Tip", root.transform) : null;
        root.AddComponent<AddBtnPressComponent>();
        return s;
    }

    static bool[] States(SettingViews s)
    {
        return new[] { s.m_BgMusic.isOn, s.m_Sound.isOn, s.m_Shake.isOn, s.m_Tip != null && s.m_Tip.isOn };
    }

    static AudioSource[] Sources()
    {
        // Source 0 plays the music and the others play the effects, as the volume checks below
        // show.
        return GameObject.Find("AudioManager").GetComponents<AudioSource>();
    }

    [Fact]
    public void EachToggleSavesItsChoiceAndSetsTheVolumes()
    {
        Boot();
        SettingViews settings = Settings(Node("Setting", null));
        Host.Step();

        Click(settings.m_Sound);
        // Turning sound off writes 0 under both effect keys and into GameSet.
        Assert.Equal(0f, PlayerPrefs.GetFloat(LocalDataDefine.LOCAL_KEY_EFFECT, 1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat(GameSet.m_Key_MusicEffect, 1f));
        Assert.Equal(0f, GameSet.m_toggleMusicEffect);
        Click(settings.m_BgMusic);
        Assert.Equal(0f, PlayerPrefs.GetFloat(LocalDataDefine.LOCAL_KEY_MUSIC, 1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat(GameSet.m_Key_MusicVolume, 1f));
        Assert.Equal(0f, GameSet.m_gameMusicVolume);
        Assert.All(Sources(), a => Assert.Equal(0f, a.volume));

        Click(settings.m_Sound);
        Assert.Equal(1f, GameSet.m_toggleMusicEffect);
        Assert.Equal(1f, Sources()[1].volume);
        Click(settings.m_BgMusic);
        // Turning music back on saves 5, not 1, while the music source plays at volume 1.
        Assert.Equal(5f, PlayerPrefs.GetFloat(GameSet.m_Key_MusicVolume, 0f));
        Assert.Equal(5f, GameSet.m_gameMusicVolume);
        Assert.Equal(1f, Sources()[0].volume);

        Click(settings.m_Shake);
        Click(settings.m_Tip);
        // Turning shake on vibrates once; turning it off does not vibrate again.
        Assert.Equal(1, Host.Vibrations);
        Assert.True(GameSet.m_gameShakeState);
        Assert.False(GameSet.m_gameTipState);
        Click(settings.m_Shake);
        Assert.Equal(1, Host.Vibrations);
        AssertNoErrors();
    }

    [Fact]
    public void SavedChoicesLoadWithoutBeingSavedAgain()
    {
        Boot();
        SettingViews settings = Settings(Node("Setting", null));
        Host.Step();
        // The defaults before any save are music, sound and tip on and shake off, and loading them
        // writes no key.
        Assert.Equal(new[] { true, true, false, true }, States(settings));
        Assert.False(PlayerPrefs.HasKey(LocalDataDefine.LOCAL_KEY_MUSIC));
        Assert.False(PlayerPrefs.HasKey(GameSet.m_Key_MusicVolume));

        // Music off and on again saves 5: any value but 0 loads as on.
        Click(settings.m_BgMusic);
        Click(settings.m_BgMusic);
        Click(settings.m_Sound);
        Click(settings.m_Shake);
        Click(settings.m_Tip);
        Relaunch();
        Boot();
        settings = Settings(Node("Setting", null), tip: false);
        Host.Step();

        // After the relaunch: music is on because 5 loads as on, sound is off, shake is on, and
        // the tip reads off because this panel has no tip toggle.
        Assert.Equal(new[] { true, false, true, false }, States(settings));
        // GameSet keeps the tip off from the click made before the relaunch.
        Assert.False(GameSet.m_gameTipState);
        Assert.True(GameSet.m_gameShakeState);
        Assert.Equal(0, Host.Vibrations);
        AssertNoErrors();
    }

    [Fact]
    public void HelpWritesAMailAndScoreOpensTheStoreOutsideTheEditor()
    {
        Boot();
        SettingViews settings = Settings(Node("Setting", null));
        Host.Step();

        settings.ClickHelp();
        settings.ClickScore();
        // Help opens one mail link; Score on a device builds an Android intent for the store page,
        // sets the store package and starts it as the last call.
        Assert.Equal(new[] { "mailto:feedback@studio.example?subject=[USERFEED]seekgame" }, Host.OpenedUrls);
        Assert.Contains("android.net.Uri.parse(market://details?id=com.google.android.apps.maps)", Host.AndroidCalls);
        Assert.Contains("android.content.Intent.setPackage(com.android.vending)", Host.AndroidCalls);
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", Host.AndroidCalls.Last());

        Host.AndroidCalls.Clear();
        Host.Platform = RuntimePlatform.LinuxEditor;
        settings.ClickScore();
        // In the editor, Score makes no Android call.
        Assert.Empty(Host.AndroidCalls);
        AssertNoErrors();
    }

    [Fact]
    public void TheGameMenuPausesTheRoundCountsThePauseAdAndItsSettingsResumeOrLeave()
    {
        Boot();
        Prefab<GameMenuViews>("Prefab/Setting/GameMenu");
        Settings(Host.Prefab("Prefab/Setting/GameSetting"));
        GameViews round = StartRound();
        GameMenuBtn button = Node("Menu", null, typeof(Button)).AddComponent<GameMenuBtn>();
        Host.Run(1.5f);
        Assert.False(Paused(round));

        for (int i = 1; i <= 5; i++)
        {
            Click(button);
            // The ad call is counted over all calls so far, so it comes only on the fifth click
            // and only once.
            Assert.Equal(i == 5 ? 1 : 0, Host.AndroidCalls.Count(c => c.EndsWith("showMyAd(8, 0)")));
        }
        Host.Step();
        Assert.True(Paused(round));
        GameMenuViews menu = Popup("GameMenu").GetComponent<GameMenuViews>();
        menu.onClose();
        Assert.False(Paused(round));

        menu.ClickSetting();
        Host.Step();
        SettingViews settings = Popup("GameSetting").GetComponent<SettingViews>();
        // The settings page puts itself on the back-button stack while open and takes itself off
        // on continue.
        Assert.Equal(new[] { settings.gameObject }, BackButtonContrils.m_SecondType);
        // The round is paused again so that continue has something to resume.
        round.ShowStopView(true);
        settings.ClickContinue();
        Assert.False(Paused(round));
        Assert.Empty(BackButtonContrils.m_SecondType);

        settings.ClickBack();
        Host.Run(0.5f);
        // The closing mask is up at 0.5 s, but the hall loads only by 0.7 s.
        Assert.NotNull(Popup("Change_Mask_Close"));
        Assert.DoesNotContain("SeekHall", Host.LoadedScenes);
        Host.Run(0.2f);
        Assert.Equal("SeekHall", Host.LoadedScenes.Last());
        AssertNoErrors();
    }
}
