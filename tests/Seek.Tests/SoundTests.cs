/*
 * Checks click sounds, round music and saved silent volumes against the AudioManager's sources.
 * Music reads the first source, and Effect searches the rest by clip name. Single throws unless
 * exactly one effect source holds the clip.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : RoundSceneTest
{
    static AudioSource Music()
    {
        return GameObject.Find("AudioManager").GetComponent<AudioSource>();
    }

    /// <summary>The effect source last given that clip; a played clip that ends stops its source.</summary>
    static AudioSource Effect(string clip)
    {
        return GameObject.Find("AudioManager").GetComponents<AudioSource>().Skip(1).Single(a => a.clip.name == clip);
    }

    [Fact]
    public void ButtonsAndTogglesBelowAddBtnPressComponentPlayTheClickOnce()
    {
        Boot();
        GameObject panel = Node("Panel", null);
        Button button = Add<Button>("Button", panel.transform);
        Toggle toggle = Add<Toggle>("Toggle", panel.transform);
        GameObject hidden = Node("Hidden", panel.transform, typeof(Button));
        hidden.SetActive(false);
        Button wired = Add<Button>("Wired", panel.transform);
        wired.gameObject.AddComponent<OnButtonPressed>();
        // Added last, so it sees the button, the toggle and the wired button already in place.
        panel.AddComponent<AddBtnPressComponent>();

        Click(toggle);
        AudioSource click = Effect("B02");
        Assert.True(click.isPlaying);
        // Clicks play at 0.6 volume, checked to four decimals.
        Assert.Equal(0.6f, click.volume, 4);
        // The source is stopped first to show that the button click starts it again.
        click.Stop();
        Click(button);
        Assert.True(click.isPlaying);

        Assert.Single(toggle.gameObject.GetComponents<OnButtonAudio>());
        // The inactive button gets no press handler, and the one that already had it keeps a
        // single copy.
        Assert.Empty(hidden.GetComponents<OnButtonPressed>());
        Assert.Single(wired.gameObject.GetComponents<OnButtonPressed>());
        AssertNoErrors();
    }

    [Fact]
    public void TheRoundPlaysItsThemeMusicUntilPlayGameBgmTakesOverAndFollowsTheVolume()
    {
        Boot();
        StartRound();
        // Clip "2" loops as the round's music, alongside the readygo effect.
        Assert.Equal("2", Music().clip.name);
        Assert.True(Music().isPlaying && Music().loop);
        Assert.True(Effect("readygo").isPlaying);

        AudioClip clip = new AudioClip { name = "gamebgm" };
        PlayGameBgm bgm = Add<PlayGameBgm>("Bgm", null);
        bgm.m_GameBgm = clip;
        Host.Step();
        AudioSource own = bgm.GetComponent<AudioSource>();
        // PlayGameBgm stops the shared music and loops its own clip at full volume.
        Assert.False(Music().isPlaying);
        Assert.True(own.isPlaying && own.loop && own.clip == clip && own.volume == 1f);
        GameSet.m_gameMusicVolume = 0;
        // It follows GameSet's music volume on the next frame.
        Host.Step();
        Assert.Equal(0f, own.volume);

        Button close = Node("Close", null, typeof(Button), typeof(AudioPlayCloseSec)).GetComponent<Button>();
        Button second = Node("Second", null, typeof(Button), typeof(AudioPlaySecondClick)).GetComponent<Button>();
        // One frame lets the two sound components hook their buttons before the clicks.
        Host.Step();
        Click(close);
        Click(second);
        Assert.True(Effect("closeSecond").isPlaying && Effect("Secondclick").isPlaying);
        AssertNoErrors();
    }

    [Fact]
    public void SavedSilentVolumesPlayTheMusicAndEffectsAtZero()
    {
        PlayerPrefs.SetFloat(LocalDataDefine.LOCAL_KEY_MUSIC, 0f);
        PlayerPrefs.SetFloat(LocalDataDefine.LOCAL_KEY_EFFECT, 0f);
        Boot();
        StartRound();
        Button button = Node("Second", null, typeof(Button), typeof(AudioPlaySecondClick)).GetComponent<Button>();
        Host.Step();
        Click(button);

        // Saved zero volumes still play the music, at 0, and the effects also play at 0.
        Assert.True(Music().isPlaying);
        Assert.Equal(0f, Music().volume);
        Assert.Equal(0f, Effect("readygo").volume);
        Assert.Equal(0f, Effect("Secondclick").volume);
        AssertNoErrors();
    }
}
