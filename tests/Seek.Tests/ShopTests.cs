/*
 * Checks shop pages. Each OpenShop button opens the page prefab of its type, and the page fills
 * four pack amounts, three prices and the player's stock of that item. Inside a round the page
 * pauses play, and RefreshView resumes it with the updated counts. The channel is set before Boot;
 * before it is set to 2, the shop buttons hide and open nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : RoundSceneTest
{
    /// <summary>A shop page prefab of that type: four pack labels, three prices and the stock label.</summary>
    static void ShopPrefab(string name, int type)
    {
        ShopViews shop = Prefab<ShopViews>("Prefab/Shop/" + name);
        shop.m_Type = type;
        shop.m_TextLists = Enumerable.Range(0, 4).Select(i => Add<Text>("Pack" + i, shop.transform)).ToList();
        shop.m_PriceLists = Enumerable.Range(0, 3).Select(i => Add<Text>("Price" + i, shop.transform)).ToList();
        shop.m_MyText = Add<Text>("Mine", shop.transform);
    }

    static OpenShop ShopButton(int type)
    {
        OpenShop open = Node("OpenShop", null, typeof(Button)).AddComponent<OpenShop>();
        open.m_Type = type;
        return open;
    }

    static string[] Texts(ShopViews shop)
    {
        // The order matches the asserted arrays: packs, then prices, then stock.
        return shop.m_TextLists.Concat(shop.m_PriceLists).Append(shop.m_MyText).Select(t => t.text).ToArray();
    }

    [Fact]
    public void OpenShopOpensThePageOfItsTypeWithPacksPricesAndStock()
    {
        AppConst.channel_type = 2;
        Boot();
        SecondUi();
        ShopPrefab("findshop", 2);
        ShopPrefab("keyshop", 4);
        OpenShop find = ShopButton(2);
        OpenShop key = ShopButton(4);
        // The key stock shows 7 after adding 7.
        User.AddKeyProp(7);
        Host.Step();

        Click(find);
        Click(key);
        Host.Step();
        Assert.Equal(new[] { "1", "12", "40", "70", "$0.99", "$4.99", "$9.99", "5" }, Texts(Popup("findshop").GetComponent<ShopViews>()));
        Assert.Equal(new[] { "5", "220", "700", "1300", "$0.99", "$4.99", "$9.99", "7" }, Texts(Popup("keyshop").GetComponent<ShopViews>()));
        // Both pages are open at once, and each is on the back-button stack.
        Assert.Equal(2, BackButtonContrils.m_SecondType.Count);
        AssertNoErrors();
    }

    [Fact]
    public void InARoundTheShopPausesAndRefreshViewResumesWithTheNewCounts()
    {
        AppConst.channel_type = 2;
        Boot();
        ShopPrefab("iceshop", 3);
        GameViews round = StartRound();
        OpenShop ice = ShopButton(3);
        Host.Run(1.5f);

        Click(ice);
        Host.Step();
        ShopViews shop = Popup("iceshop").GetComponent<ShopViews>();
        Assert.True(Paused(round));
        Assert.Equal("5", shop.m_MyText.text);

        User.AddIceProp(12);
        // RefreshView takes the page off the back stack, resumes the round and shows the new ice
        // count, 5 + 12 = 17.
        shop.RefreshView();
        Assert.False(Paused(round));
        Assert.Equal("17", round.m_IcePropNum.text);
        Assert.Empty(BackButtonContrils.m_SecondType);
        AssertNoErrors();
    }

    [Fact]
    public void OnChannelOneTheShopButtonsHideAndOpenNothing()
    {
        Boot();
        SecondUi();
        ShopPrefab("healthshop", 1);
        OpenShop health = ShopButton(1);
        GameObject shown = Node("ShopButton", null);
        shown.AddComponent<ShopBtnSetActive>();
        Host.Step();

        // Before the channel is set to 2, the button opens nothing and the visibility component
        // hides its object.
        Click(health);
        Host.Step();
        Assert.Null(Popup("healthshop"));
        Assert.False(shown.activeSelf);

        // Only a ShopBtnSetActive that starts after the change stays visible.
        AppConst.channel_type = 2;
        shown = Node("ShopButton2", null);
        shown.AddComponent<ShopBtnSetActive>();
        Host.Step();
        Assert.True(shown.activeSelf);
        AssertNoErrors();
    }
}
