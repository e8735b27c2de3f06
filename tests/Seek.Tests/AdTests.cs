/*
 * Drives the game's ad features through the test host: ad buttons and OppoSDk reward callbacks,
 * how often each ad slot fires, the ad tip popup, the Unity Ads prompt with quick start, and the
 * daily free-ad count. Shown counts exact calls logged on the Android activity, and Open counts
 * popup copies under Second_UI. Several tests then set AppConst.channel_type to 2 to check what
 * that channel turns off or on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests : RoundSceneTest
{
    /// <summary>
    /// Shown matches whole strings, so Shown("showMyAd(5, 2)") needs this prefix plus the exact
    /// argument text, spaces included.
    /// </summary>
    const string Activity = "com.unity3d.player.UnityPlayer.currentActivity.";

    static int Shown(string call)
    {
        return Host.AndroidCalls.Count(c => c == Activity + call);
    }

    /// <summary>
    /// Enumerating a Transform yields only its direct children, and only names carrying the
    /// "(Clone)" suffix count, so nested or renamed popups are not counted.
    /// </summary>
    static int Open(string popup)
    {
        return GameObject.Find("Second_UI").transform.Cast<Transform>().Count(t => t.name == popup + "(Clone)");
    }

    [Fact]
    public void AnAdButtonAsksTheActivityAndItsSuccessGrantsTheReward()
    {
        Boot();
        GameViews round = StartRound();
        ShowAdsButton ad = Node("Ad", null, typeof(Button)).AddComponent<ShowAdsButton>();
        ad.m_AdId = 5;
        ad.m_Type = 2;
        OppoSDk activity = Add<OppoSDk>("OppoSDk", null);
        Host.Step();
        Assert.Equal(1, Shown("showBanner(0)"));

        Click(ad);
        Assert.Equal(1, Shown("showMyAd(5, 2)"));
        // A success for reward type 2 must raise the find-prop count, refresh the round's counter
        // text and log the analytics event.
        activity.SuccCallback("2");
        Assert.Equal(4, User.getFIndPropNum());
        Assert.Equal("4", round.m_FindPropNum.text);
        Assert.Contains("Bonus find 1 广告奖励", Umeng.Analytics.Reports);

        ControlsBase<SDKShowAds>.Instance.ShowBanner(false);
        Assert.Equal(1, Shown("showBanner(1)"));
        // With the log cleared, channel 2 must keep both the ad button and the banner from calling
        // the activity.
        Host.AndroidCalls.Clear();
        AppConst.channel_type = 2;
        Click(ad);
        ControlsBase<SDKShowAds>.Instance.ShowBanner(false);
        Assert.Empty(Host.AndroidCalls);
        AssertNoErrors();
    }

    [Fact]
    public void EachRewardTypeIsGrantedAndAFailedReviveLeavesForTheHall()
    {
        Boot();
        GameViews round = StartRound();
        OppoSDk activity = Add<OppoSDk>("OppoSDk", null);
        Host.Run(10f);

        foreach (string type in new[] { "0", "1", "3", "5" })
        {
            activity.SuccCallback(type);
        }
        // The expected values read as starting amount plus grant for the callbacks of types 0, 1,
        // 3 and 5. The find count stays at 3.
        Assert.Equal(new[] { 19 + 2, 3 + 1, 0 + 5, 3 }, new[] { User.getHealthNum(), User.getIcePropNum(), User.getKeyPropNum(), User.getFIndPropNum() });
        Assert.Equal("4", round.m_IcePropNum.text);
        Assert.Equal(5, JsonUtility.FromJson<PropNum>(Saved(LocalDataDefine.LOCAL_KEY_PROP)).keyprop);

        // A type-4 success after the round stops must restart the round with its time slider
        // refilled.
        round.StopView(true);
        activity.SuccCallback("4");
        Host.Step();
        Assert.True(round.isStartGame);
        Assert.True(round.m_TimeSlider.fillAmount > 0.99f);

        // After the two failures the close prompt opens at once, but SeekHall loads only after a
        // further 0.6 seconds have run.
        activity.FailCallback("1");
        activity.FailCallback("4");
        Host.Step();
        Assert.NotNull(Popup("Change_Mask_Close"));
        Assert.DoesNotContain("SeekHall", Host.LoadedScenes);
        Host.Run(0.6f);
        Assert.Equal("SeekHall", Host.LoadedScenes.Last());
        AssertNoErrors();
    }

    [Fact]
    public void EachSlotShowsItsAdEveryNthTimeOnChannelOneOnly()
    {
        Boot();
        int[] slots = { 3, 4, 5, 6, 7, 8 };
        foreach (int id in slots)
        {
            for (int i = 0; i < 20; i++)
            {
                ControlsBase<SDKShowAds>.Instance.isShowAds(id);
            }
        }
        // Out of 20 calls per slot, the counts fit an ad on every 2nd call for slot 3 (10), every
        // 3rd for slots 4 and 6 (calls 3 to 18, so 6), none for slot 5, every 4th for slot 7 (5)
        // and every 5th for slot 8 (4).
        Assert.Equal(new[] { 10, 6, 0, 6, 5, 4 }, slots.Select(id => Shown("showMyAd(" + id + ", 0)")));

        Host.AndroidCalls.Clear();
        AppConst.channel_type = 2;
        ControlsBase<SDKShowAds>.Instance.isShowAds(3);
        ControlsBase<SDKShowAds>.Instance.isShowAds(3);
        Assert.Empty(Host.AndroidCalls);
        AssertNoErrors();
    }

    [Fact]
    public void TheAdTipShowsTheFreeAmountOfItsTypeAndWiresItsButton()
    {
        Boot();
        // The AdTip prefab is given its texts, four type images and a UnityAdsButton by hand, so
        // every instantiated tip carries them.
        AdTipViews prefab = Prefab<AdTipViews>("Prefab/Tip/AdTip");
        prefab.NumText = Add<Text>("Num", prefab.transform);
        prefab.m_Nums = Add<Text>("Nums", prefab.transform);
        prefab.m_TypeImages = Enumerable.Range(0, 4).Select(i => Node("Image" + i, prefab.transform)).ToList();
        prefab.m_Button = Node("Button", prefab.transform, typeof(Button), typeof(UnityAdsButton));
        GameViews round = StartRound();
        Host.Run(1.5f);

        // The type-4 tip must pause the round, show 5 and X5, light only the fourth image and give
        // its button type 5. Clicking it then resumes play.
        Add<UnityAdsButton>("Lack", null).OponAdTip(4);
        Host.Run(0.1f);
        AdTipViews keys = Popup("AdTip").GetComponent<AdTipViews>();
        Host.Step();
        Assert.True(Paused(round));
        Assert.Equal(new[] { "5", "X5" }, new[] { keys.NumText.text, keys.m_Nums.text });
        Assert.Equal(new[] { false, false, false, true }, keys.m_TypeImages.Select(i => i.activeSelf));
        Assert.Equal(5, keys.m_Button.GetComponent<UnityAdsButton>().type);
        Assert.True(keys.m_Button.GetComponent<Button>().interactable);
        keys.OcClickBtn();
        Assert.False(Paused(round));

        UnityEngine.Object.Destroy(keys.gameObject);
        ControlsBase<PopDialogControl>.Instance.OponAdTip(2);
        // The channel is switched before Run lets the type-2 tip appear, and on channel 2 that
        // tip's button must be disabled.
        AppConst.channel_type = 2;
        Host.Run(0.2f);
        AdTipViews find = Popup("AdTip").GetComponent<AdTipViews>();
        Assert.Equal(new[] { "5", "X1" }, new[] { find.NumText.text, find.m_Nums.text });
        Assert.Equal(2, find.m_Button.GetComponent<UnityAdsButton>().type);
        Assert.False(find.m_Button.GetComponent<Button>().interactable);
        AssertNoErrors();
    }

    [Fact]
    public void TheUnityAdsPromptAndQuickStartActOnlyOnChannelTwo()
    {
        Boot();
        SecondUi();
        UnityAdsControl ads = Add<UnityAdsControl>("UnityAds", null);
        QuickStartgame quick = Node("Quick", null, typeof(Button)).AddComponent<QuickStartgame>();
        Host.Step();
        for (int i = 0; i < 100; i++)
        {
            UnityAdsControl.Instance.showAds();
        }
        Assert.Equal(0, Open("AdRemove"));
        Assert.False(quick.gameObject.activeSelf);

        AppConst.channel_type = 2;
        Host.Reachability = NetworkReachability.NotReachable;
        ads.showAds();
        Assert.Equal(0, Open("AdRemove"));
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        for (int i = 0; i < 100; i++)
        {
            ads.showAds();
        }
        Assert.InRange(Open("AdRemove"), 1, 20);

        // On channel 2 a new quick-start button stays shown, and a click on it opens one more
        // AdRemove popup. Once the free-ads flag is stored as false, a new quick-start button
        // hides itself.
        quick = Node("Quick", null, typeof(Button)).AddComponent<QuickStartgame>();
        Host.Step();
        int open = Open("AdRemove");
        Click(quick);
        Assert.Equal(open + 1, Open("AdRemove"));
        Util.Singleton<LocalDataManager>.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, false);
        quick = Node("Quick", null, typeof(Button)).AddComponent<QuickStartgame>();
        Host.Step();
        Assert.False(quick.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void TheDailyAdCountIsKeptForTheDayAndResetToTenOnAnother()
    {
        Boot();
        Text free = Node("Free", null, typeof(Text), typeof(FreeAdNumViews)).GetComponent<Text>();
        AdRewardViews reward = Add<AdRewardViews>("Reward", null);
        reward.m_xuan = Node("Xuan", reward.transform);
        // Spending two ad views leaves 3 on the free-ad text, and the Xuan dial ends at 270
        // degrees, checked to whole degrees.
        User.addAdTime(-2);
        Host.Run(0.3f);
        Assert.Equal("3", free.text);
        Assert.Equal(270f, reward.m_xuan.transform.eulerAngles.z, 0);

        Relaunch();
        Boot();
        Assert.Equal(3, User.getAdTime());

        // A same-day relaunch keeps 3. A record dated yesterday, written in the "d" short date
        // format, makes the next boot reset the count to 10.
        AdTimeDefine saved = new AdTimeDefine { time = DateTime.Now.AddDays(-1).ToString("d"), num = 3 };
        PlayerPrefs.SetString(LocalDataDefine.LOCAL_KEY_ADTIME, JsonUtility.ToJson(saved));
        Relaunch();
        Boot();
        Assert.Equal(10, User.getAdTime());
        AssertNoErrors();
    }
}
