/*
 * Covers the hint and freeze props of the seek game: stock counts, their ad or shop fallbacks, the
 * memory and colour mode gates, and the first-freeze guide. Each fact enters a mode, runs the host
 * clock, taps pictures and calls Game's prop methods. It then checks labels, stock, the result
 * dictionary and spawned markers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PropTests : SeekGameTest
{
    /// <summary>
    /// Label under the freeze button that shows the remaining cooldown seconds.
    /// </summary>
    Text IceCd
    {
        get { return Game.m_IceBtn.transform.Find("cd/Text").GetComponent<Text>(); }
    }

    [Fact]
    public void AHintFindsTheFirstUnfoundDifferenceAndAFreezeStopsTheClockForTwentySeconds()
    {
        Enter(GameModleType.MODLE_COMMON);
        Host.Run(1.5f);
        // With difference 0 already tapped, the hint takes the next unfound one, index 1. Stock
        // drops to 2, a FindOut_2 marker appears on both pictures, and a magnifier effect follows
        // after 0.4 s.
        Tap("TuOne", 0);
        Host.Run(5f);

        Game.HelpFind();
        Host.Step();
        Assert.Equal("2", Game.m_FindPropNum.text);
        Assert.True(Game.m_ResultDic[1]);
        Assert.NotNull(Level.Find("TuOne/FindOut_2(Clone)"));
        Assert.NotNull(Level.Find("TuTwo/FindOut_2(Clone)"));
        Assert.InRange(Used, 0f, 0.02f);
        Host.Run(0.4f);
        Assert.NotNull(Level.Find("TuOne/Magnifier_Effect_01(Clone)"));

        Host.Run(2f);
        float used = Used;
        // Freezing spends one stock. After 10 s the label reads 10 and the fill is about 0.5,
        // which is half of a 20 s freeze. Used stays fixed through 19.9 s, the effect is gone at
        // 20.1 s, and the clock then runs about 1 s per second again.
        Game.IceTime();
        Assert.Equal(2, User.getIcePropNum());
        Assert.Equal("2", Game.m_IcePropNum.text);
        Assert.True(Game.m_IceEffect.activeSelf);
        Host.Run(10f);
        Tap("TuOne");
        Assert.Equal("10", IceCd.text);
        Assert.InRange(Game.m_IceBtn.transform.Find("cd").GetComponent<Image>().fillAmount, 0.49f, 0.51f);
        Assert.Equal(1f, Game.m_IceEffect.GetComponent<Image>().fillAmount);
        Host.Run(9.9f);
        Assert.Equal(used, Used);
        Assert.True(Game.m_IceEffect.activeSelf);
        Host.Run(0.2f);
        Assert.False(Game.m_IceEffect.activeSelf);
        Assert.False(Game.m_IceBtn.transform.Find("cd").gameObject.activeSelf);
        Host.Run(1f);
        Assert.InRange(Used - used, 1f, 1.15f);
        AssertNoErrors();
    }

    [Fact]
    public void WithoutStockAPropAsksForAnAdOrOnChannelTwoOpensItsShop()
    {
        Enter(GameModleType.MODLE_COMMON);
        Host.Run(1.5f);
        // With zero stock and a channel other than 2, each prop asks for an ad, (5, 2) for the
        // hint and (5, 3) for the freeze. No shop opens and no freeze or find happens.
        User.setFIndPropNum(0);
        User.setIcePropNum(0);
        Game.HelpFind();
        Game.IceTime();
        Assert.Contains(Host.AndroidCalls, c => c.EndsWith("showMyAd(5, 2)"));
        Assert.Contains(Host.AndroidCalls, c => c.EndsWith("showMyAd(5, 3)"));
        Assert.Equal(0, Opened("findshop") + Opened("iceshop"));
        Assert.False(Game.m_IsIce);
        Assert.DoesNotContain(true, Game.m_ResultDic.Values);

        // On channel 2 each prop opens its shop instead and makes no Android call.
        AppConst.channel_type = 2;
        Host.AndroidCalls.Clear();
        Game.HelpFind();
        Game.IceTime();
        Assert.Equal(1, Opened("findshop"));
        Assert.Equal(1, Opened("iceshop"));
        Assert.Empty(Host.AndroidCalls);

        // After LostGame the hint no longer opens the shop.
        Game.LostGame();
        Game.HelpFind();
        Assert.Equal(1, Opened("findshop"));
        AssertNoErrors();
    }

    [Fact]
    public void NoHintIsSpentWhileTheMemoryPictureIsViewedOrWhenAllAreFound()
    {
        // At 10 s into a memory round the hint spends nothing and finds nothing. By 32 s it spends
        // one and finds index 0.
        Enter(GameModleType.MODLE_MEMORY);
        Host.Run(10f);
        Game.HelpFind();
        Assert.Equal(3, User.getFIndPropNum());
        Assert.DoesNotContain(true, Game.m_ResultDic.Values);
        Host.Run(22f);
        Game.HelpFind();
        Assert.Equal(2, User.getFIndPropNum());
        Assert.True(Game.m_ResultDic[0]);
        Assert.NotNull(Level.Find("TuTwo/FindOut_1(Clone)"));
        Game.HelpFind();
        Game.HelpFind();
        Game.HelpFind();
        Assert.Equal(0, User.getFIndPropNum());
        Assert.True(Game.m_ResultDic.Values.All(v => v));
        // Once every difference is found, a hint spends nothing even with stock.
        User.setFIndPropNum(2);
        Game.HelpFind();
        Assert.Equal(2, User.getFIndPropNum());
        AssertNoErrors();
    }

    [Fact]
    public void TheFirstFreezeTipStopsTheRoundPastFourFifthsAndItsButtonFreezes()
    {
        Host.Prefab("Prefab/Guild/IcePropTip").AddComponent<FirstIceGuildViews>();
        Enter(GameModleType.MODLE_COMMON);
        // At 33.5 s the round pauses behind the freeze tip, which opens once. Used then stays
        // between 32 and 32.1 for 5 s.
        Host.Run(1.4f + 32.1f);
        Assert.False(Game.isStartGame);
        Assert.True(Game.m_StopGameObject.activeSelf);
        Assert.Equal(1, Opened("IcePropTip"));
        Host.Run(5f);
        Assert.InRange(Used, 32f, 32.1f);

        // The tip's freeze button resumes the round, hides the stop overlay, freezes and spends
        // one stock. The tip does not reopen within the next 25 s.
        SecondUI.GetComponentInChildren<FirstIceGuildViews>().onClickIce();
        Assert.True(Game.isStartGame);
        Assert.False(Game.m_StopGameObject.activeSelf);
        Assert.True(Game.m_IsIce);
        Assert.Equal(2, User.getIcePropNum());
        Host.Run(25f);
        Assert.Equal(1, Opened("IcePropTip"));
        Assert.True(Game.isStartGame);
        AssertNoErrors();
    }

    [Fact]
    public void TheFirstColorRoundWaitsBehindItsGuideUntilTheGuideButton()
    {
        // The guide prefab gets an ok button with ModelButtonBackTip, which the test invokes
        // later.
        GameObject guide = Host.Prefab("Prefab/Guild/colorGuildTip");
        Node("ok", guide.transform, typeof(Button), typeof(ModelButtonBackTip));
        Enter(GameModleType.MODLE_COMMON);
        Host.Run(2f);
        User.setCurrentModle(GameModleType.MODLE_COLOR);
        Game.RePalyGame();
        Host.Run(3f);
        // Switching to colour mode and replaying loads level 1-2-1 and opens the guide once. The
        // round stays stopped with a full time slider.
        Assert.Equal("1-2-1(Clone)", Level.name);
        Assert.Equal(1, Opened("colorGuildTip"));
        Assert.False(Game.isStartGame);
        Assert.Equal(1f, Game.m_TimeSlider.fillAmount);

        SecondUI.transform.Find("colorGuildTip(Clone)/ok").GetComponent<Button>().onClick.Invoke();
        // After ok, the round starts between 1.3 s and 1.5 s later, with 3 differences to find.
        Host.Run(1.3f);
        Assert.False(Game.isStartGame);
        Host.Run(0.2f);
        Assert.True(Game.isStartGame);
        Assert.Equal(3, Game.m_FindNum);
        Tap("TuTwo", 2);
        Assert.True(Game.m_ResultDic[2]);

        // On a second replay the guide is not reopened and the round starts within 1.5 s.
        Game.RePalyGame();
        Host.Run(1.5f);
        Assert.Equal(1, Opened("colorGuildTip"));
        Assert.True(Game.isStartGame);
        AssertNoErrors();
    }
}
