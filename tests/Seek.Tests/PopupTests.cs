/*
 * Checks the pop-up layer: PopDialogControl opening pages, tip dialogs, loading panels and rewards
 * under named canvases. It also checks small view components that animate in, time out or close
 * themselves. Prefabs are registered with the host and opened through the shared PopDialogControl
 * instance. Each test then steps the clock and inspects the children of Second_UI, SecPageCanvas
 * or TrdPageCanvas.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 16: pop-ups (PopDialogControl, DestoryTip, TipShowTime, TrdPageClose, ShowTip, PopRewardEff).</summary>
public class PopupTests : GameTest
{
    /// <summary>
    /// The Second_UI node is created after Boot and is the parent most pop-ups open under.
    /// </summary>
    readonly Transform m_Ui;
    static PopDialogControl Pop { get { return ControlsBase<PopDialogControl>.Instance; } }

    public PopupTests()
    {
        Boot();
        m_Ui = Node("Second_UI", null).transform;
    }

    /// <summary>
    /// Sends a pointer click through the event system, so button listeners run as they would in
    /// play.
    /// </summary>
    static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    [Fact]
    public void SecondPagesAndTheTipsDialogOpenUnderSecondUiAndCloseAll()
    {
        Host.Prefab("Prefab/Shop/shop");
        GameObject tip = Host.Prefab("Prefab/Public/PublickTip");
        Add<Text>("tip", tip.transform).text = "default";
        Add<Button>("yesBtn", tip.transform);
        Add<Button>("noBtn", tip.transform);
        Host.Prefab("Prefab/Ui/Update/UpdateTip").transform.localScale = new Vector3(2, 2, 2);
        int yes = 0, no = 0;

        // The four opens land as four children of Second_UI in call order.
        Pop.popSecPageDialog("Prefab/Shop/shop");
        Pop.popTipsDialog("Sure?", () => yes++, () => no++);
        Pop.popTipsDialog("No callback", null, () => no++);
        Pop.OpenSecPrefab("Prefab/Ui/Update/UpdateTip");
        Host.Step();

        Assert.Equal(new[] { "shop(Clone)", "PublickTip(Clone)", "PublickTip(Clone)", "UpdateTip(Clone)" }, Names(m_Ui));
        Transform dialog = m_Ui.GetChild(1);
        Assert.Equal("Sure?", dialog.Find("tip").GetComponent<Text>().text);
        // The first dialog calls each of its callbacks once. The second dialog has a null yes
        // callback, so its yes click does nothing and its no click adds one, which gives yes 1 and
        // no 2.
        Click(dialog.Find("yesBtn").gameObject);
        Click(dialog.Find("noBtn").gameObject);
        Assert.Equal("No callback", m_Ui.GetChild(2).Find("tip").GetComponent<Text>().text);
        Click(m_Ui.GetChild(2).Find("yesBtn").gameObject);
        Click(m_Ui.GetChild(2).Find("noBtn").gameObject);
        Assert.Equal((1, 2), (yes, no));
        // OpenSecPrefab resets the instance to unit scale even though the prefab is at 2.
        Assert.Equal(Vector3.one, m_Ui.GetChild(3).localScale);

        // Closing removes every child but leaves Second_UI itself active.
        Pop.popSecPageDialogClose();
        Host.Step();
        Assert.Equal(0, m_Ui.childCount);
        Assert.True(m_Ui.gameObject.activeSelf);
        AssertNoErrors();
    }

    static List<string> Names(Transform parent)
    {
        List<string> names = new List<string>();
        foreach (Transform t in parent)
        {
            names.Add(t.name);
        }
        return names;
    }

    [Fact]
    public void TheAdTipOpensATenthOfASecondLaterWithItsType()
    {
        GameObject prefab = Host.Prefab("Prefab/Tip/AdTip");
        AdTipViews views = prefab.AddComponent<AdTipViews>();
        views.NumText = Add<Text>("NumText", prefab.transform);
        views.m_Nums = Add<Text>("Nums", prefab.transform);
        views.m_TypeImages = new List<GameObject> { Node("health", prefab.transform), Node("find", prefab.transform), Node("ice", prefab.transform) };
        views.m_Button = Node("AdButton", prefab.transform, typeof(UnityAdsButton));

        // The tip is not there after one step but is after 0.15 s. Argument 2 becomes m_Type 1 and
        // shows only the second image, while the ad button keeps type 2.
        Pop.OponAdTip(2);
        Host.Step();
        Assert.Equal(0, m_Ui.childCount);
        Host.Run(0.15f);
        AdTipViews tip = m_Ui.GetChild(0).GetComponent<AdTipViews>();
        Assert.Equal(1, tip.m_Type);
        Assert.Equal(new[] { false, true, false }, tip.m_TypeImages.ConvertAll(g => g.activeSelf));
        Assert.Equal(2, tip.m_Button.GetComponent<UnityAdsButton>().type);
        AssertNoErrors();
    }

    [Fact]
    public void LoadingClosesItselfAfterFiveSecondsAndTheReconnectPanelOpensOnce()
    {
        Transform canvas = Node("SecPageCanvas", null).transform;
        Host.Prefab("Prefab/Load/loading");
        Host.Prefab("Prefab/Load/reLoading");

        // A second startReconnectLoading adds nothing. The loading panel survives 4.8 s and is
        // gone by 5.1 s, while reLoading stays until StopReConnectLoading.
        Pop.OpenLoading();
        Pop.startReconnectLoading();
        Pop.startReconnectLoading();
        Host.Step();
        Assert.Equal(new[] { "loading(Clone)", "reLoading(Clone)" }, Names(canvas));
        Host.Run(4.8f);
        Assert.Equal(2, canvas.childCount);
        Host.Run(0.3f);
        Assert.Equal(new[] { "reLoading(Clone)" }, Names(canvas));

        Pop.StopReConnectLoading();
        Pop.OpenLoading();
        Host.Step();
        Assert.Equal(new[] { "loading(Clone)" }, Names(canvas));
        Pop.CloseLoading();
        Host.Step();
        Assert.Equal(0, canvas.childCount);
        AssertNoErrors();
    }

    [Fact]
    public void TheRewardShowsOneItemPerEntryRevealedOneByOne()
    {
        Transform canvas = Node("TrdPageCanvas", null).transform;
        GameObject reward = Host.Prefab("Prefab/Reward/reward");
        reward.AddComponent<Button>();
        Node("content", reward.transform);
        GameObject item = Host.Prefab("Prefab/Reward/reward_item");
        Add<Image>("icon", item.transform);
        Add<Text>("num", item.transform);
        int closed = 0;

        // '|' separates entries and the third dash-separated field is shown as the count (5 and
        // 10). Both items exist at once. At 0.1 s only the first number is opaque and the first
        // item is still scaling up. By 0.3 s the second is revealed and the first is at unit
        // scale.
        Pop.popReward("a-1-5|b-2-10", string.Empty, () => closed++);
        Transform content = canvas.GetChild(0).Find("content");
        Assert.Equal(2, content.childCount);
        Host.Run(0.1f);
        Text[] nums = { content.GetChild(0).Find("num").GetComponent<Text>(), content.GetChild(1).Find("num").GetComponent<Text>() };
        Assert.Equal(new[] { "5", "10" }, new[] { nums[0].text, nums[1].text });
        Assert.Equal(1f, nums[0].color.a);
        Assert.Equal(0f, nums[1].color.a);
        Assert.NotNull(content.GetChild(0).GetComponent<PopRewardEff>());
        Assert.True(content.GetChild(0).localScale.x < 1f);
        Host.Run(0.2f);
        Assert.Equal(1f, nums[1].color.a);
        Assert.Equal(Vector3.one, content.GetChild(0).localScale);
        Assert.NotNull(content.GetChild(1).GetComponent<PopRewardEff>());

        // Clicking the reward root calls the close callback once.
        Click(canvas.GetChild(0).gameObject);
        Assert.Equal(1, closed);
        AssertNoErrors();
    }

    [Fact]
    public void TipViewsRegisterPopInAndCloseThemselvesOrTheirParent()
    {
        // DestoryTip adds its object to BackButtonContrils.m_SecondType on the first step.
        // Clicking destroys the object and removes the entry.
        GameObject tip = Node("tip", null, typeof(Button), typeof(DestoryTip));
        Host.Step();
        Assert.Equal(new[] { tip }, BackButtonContrils.m_SecondType);
        Click(tip);
        Host.Step();
        Assert.True(tip == null);
        Assert.Empty(BackButtonContrils.m_SecondType);

        GameObject box = Node("box", null), box2 = Node("box2", null);
        // TipShowTime grows from zero scale to full scale between 0.3 s and 0.7 s. By 3.1 s it
        // destroys its parent by default, or only itself when m_CloseParent is false.
        TipShowTime shown = Add<TipShowTime>("shown", box.transform);
        TipShowTime alone = Add<TipShowTime>("alone", box2.transform);
        alone.m_CloseParent = false;
        Assert.Equal(Vector3.zero, shown.transform.localScale);
        Host.Run(0.3f);
        Assert.NotEqual(Vector3.one, shown.transform.localScale);
        Host.Run(0.4f);
        Assert.Equal(Vector3.one, shown.transform.localScale);
        Host.Run(2.4f);
        Assert.True(box == null);
        Assert.True(alone == null);
        Assert.False(box2 == null);

        GameObject back = Node("back", null, typeof(Image));
        GameObject page = Node("page", back.transform, typeof(Image));
        Text text = Add<Text>("text", page.transform);
        ParticleSystem particle = Add<ParticleSystem>("fx", page.transform);
        SkeletonAnimation spine = Add<SkeletonAnimation>("spine", page.transform);
        // On click, particle systems are destroyed at once. Within 0.2 s the text and spine alpha
        // reach 0 and the page's scale reaches half. By 0.45 s the page's parent is destroyed.
        TrdPageClose close = Add<TrdPageClose>("close", page.transform);
        close.gameObject.AddComponent<Button>();
        close.TrdPage = page;
        Host.Step();
        Click(close.gameObject);
        Host.Step();
        Assert.True(particle == null);
        Host.Run(0.2f);
        Assert.Equal(0f, text.color.a);
        Assert.Equal(0f, spine.skeleton.a);
        Assert.Equal(0.5f, page.transform.localScale.x);
        Host.Run(0.25f);
        Assert.True(back == null);

        Host.Prefab("Prefab/Tip/healthTip");
        Host.Prefab("Prefab/Tip/lockTipC");
        // Type 1 opens healthTip and type 6 under simplified Chinese opens lockTipC. Once
        // m_gameTipState is false, the click opens nothing, so two tips remain.
        ShowTip health = Node("health", null, typeof(Button)).AddComponent<ShowTip>();
        health.m_Type = 1;
        ShowTip locked = Node("locked", null, typeof(Button)).AddComponent<ShowTip>();
        locked.m_Type = 6;
        Host.Step();
        Click(health.gameObject);
        Host.Language = SystemLanguage.ChineseSimplified;
        Click(locked.gameObject);
        GameSet.m_gameTipState = false;
        Click(health.gameObject);
        Assert.Equal(new[] { "healthTip(Clone)", "lockTipC(Clone)" }, Names(m_Ui));
        AssertNoErrors();
    }
}
