/*
 * Drives the ConPurchase panel through the events it listens to and checks which tier of a pack it
 * picks and shows. Purchase counts are stored as mission values; Count builds them in the same
 * period-stamped form, so tests can place purchases in the current or an earlier day, week or
 * month. ShowPack chooses a pack and Refresh asks the panel to pick its tier again. Each test
 * reads the result back through the label, visibility and item helpers of HostTest.
 */
using System;
using Shark;
using UnityEngine;
using Xunit;

public class ConPurchaseLogicTests : HostTest
{
    /// <summary>
    /// C# runs this initializer before the HostTest constructor resets the game state, so the panel
    /// is built first and only opened afterwards, in the constructor below.
    /// </summary>
    private readonly GameObject m_panel = Prefabs.ConPurchase();

    public ConPurchaseLogicTests()
    {
        Open<ConPurchaseLogic>(m_panel);
    }

    private void ShowPack(int packId)
    {
        // The pack id travels as the event argument; packs 12, 13 and 99 are the ones used below.
        CEventManager.Instance.FireEvent(EEventType.Event_ConPurchaseUpdate, packId);
    }

    private void Refresh()
    {
        // Takes no argument, so the panel works from the pack it already shows; the tests fire it
        // after changing a count.
        CEventManager.Instance.FireEvent(EEventType.Event_Event_ConPurchaseUIUpdate);
    }

    private string Price => Label(m_panel, "BuyBtn/Label");

    /// <summary>
    /// A stored purchase count: the period's stamp (days since DateTime.MinValue, weeks, or
    /// year * 12 + month - 1), moved back by periodsAgo, then the count.
    /// </summary>
    private static int Count(ERefreshType type, int count, int periodsAgo = 0)
    {
        // Example: with stamp 500, count 5 and periodsAgo 1 the value is 499 * 100 + 5 = 49905,
        // and count must stay below 100 to keep to the last two digits.
        DateTime now = DateTime.Now;
        int days = (int)(now.Ticks / TimeSpan.TicksPerDay);
        // Weekly stamps are whole days divided by 7, so weeks start every seventh day counted from
        // DateTime.MinValue.
        int stamp = type == ERefreshType.Daily ? days : type == ERefreshType.Weekly ? days / 7 : now.Year * 12 + now.Month - 1;
        return (stamp - periodsAgo) * 100 + count;
    }

    private static void BuyPeriodTiersToTheirLimits()
    {
        // Limits as the period test shows them: one daily buy, two weekly and one monthly, after
        // which the ¥128 tier is picked.
        SetMission(101, Count(ERefreshType.Daily, 1));
        SetMission(102, Count(ERefreshType.Weekly, 2));
        SetMission(103, Count(ERefreshType.Month, 1));
    }

    [Fact]
    public void PackShowsItsFirstBuyableTier()
    {
        ShowPack(12);

        Assert.Equal(new[] { "20001 x5", "20002 x10" }, GridItems(m_panel, "ItemGrid"));
        Assert.Equal(new[] { "Attack", "+120", "Defence", "+80" }, new[]
        {
            Label(m_panel, "AttrGrid/1001/Name"), Label(m_panel, "AttrGrid/1001/Count"),
            Label(m_panel, "AttrGrid/1002/Name"), Label(m_panel, "AttrGrid/1002/Count"),
        });
        Assert.Equal(2, Find(m_panel, "AttrGrid").transform.childCount);
        Assert.True(Shown(m_panel, "Skill"));
        Assert.False(Shown(m_panel, "KeyItem"));
        Assert.Equal("Whirling Blade", Label(m_panel, "Skill/SkillName"));
        Assert.Equal("skill_3001", Find(m_panel, "Skill").GetComponent<UISprite>().spriteName);
        Assert.Equal("Model/Mount/Crane", Find(m_panel, "Model").GetComponent<UIModel>().m_resPath);
        Assert.Equal(new[] { "Ride the white crane", "Crane Rider Pack", "12000", "Day 1 of the crane" },
            new[] { Label(m_panel, "Label0"), Label(m_panel, "Label1"), Label(m_panel, "Label3"), Label(m_panel, "Label5") });
        Assert.Equal("¥6", Price);
        Assert.Equal("UITexture/ConPurchase/ConPurchase01", Find(m_panel, "Texture1").GetComponent<UITexture>().mainTexture.name);
        Assert.True(Shown(m_panel, "BuyBtn"));
        Assert.False(Shown(m_panel, "HasBuy"));
    }

    [Fact]
    public void AllTiersBoughtShowsTheLastWithTheBoughtMark()
    {
        BuyPeriodTiersToTheirLimits();
        // Mission 104 gets a plain 1 with no period stamp; together with the three period tiers at
        // their limits, the panel shows the last tier with HasBuy instead of BuyBtn.
        SetMission(104, 1);

        ShowPack(12);

        Assert.Equal("Legend Pack", Label(m_panel, "Label1"));
        Assert.Equal("20011 x1", Item(Find(m_panel, "KeyItem")));
        Assert.True(Shown(m_panel, "HasBuy"));
        Assert.False(Shown(m_panel, "BuyBtn"));
    }

    [Fact]
    public void UIUpdateEventPicksTheTierAgain()
    {
        ShowPack(12);
        // Changing the count alone does not change the screen; the tier moves to ¥30 only after
        // Refresh.
        SetMission(101, Count(ERefreshType.Daily, 1));

        Refresh();

        Assert.Equal("¥30", Price);
        Assert.False(Shown(m_panel, "Skill"));
        Assert.Equal("20010 x1", Item(Find(m_panel, "KeyItem")));
        Assert.Equal(new[] { "20003 x3" }, GridItems(m_panel, "ItemGrid"));
        Assert.Equal("UITexture/ConPurchase/ConPurchase01", Find(m_panel, "Texture1").GetComponent<UITexture>().mainTexture.name);
    }

    [Fact]
    public void BuyHandsTheTiersOrderToThePaymentSdkWhichAnswersUnpaid()
    {
        Player.Money.m_YuanBao = 2880;
        Player.MainPlayerBaseAttr.Level = 45;
        Player.MainPlayerBaseAttr.RoleName = "Lin";
        Player.VipLvl = 3;
        GameManager.gameManager.LoginInfo.AccData.m_nServerId = 7;
        GameManager.gameManager.LoginInfo.AccData.m_strServerName = "Jade Valley";
        ObjManager.Instance.MainPlayer.GUID = 100200300;
        ShowPack(12);

        Click(m_panel, "BuyBtn");

        Assert.Equal(new object[] { "Daily Gift", 1, 1, 600, "Daily Gift", 2880, "100200300", 45, "Lin", "7", "Jade Valley", "3", "gift.daily", 0, "60" },
            Assert.Single(PaySDK.Orders));
        // The client does not raise the daily count or move on to the next tier after sending an
        // order; the price stays ¥6 until counts change.
        Assert.Equal(0, GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)101));
        Assert.Equal("¥6", Price);

        // A shop product is bought one at a time.
        BuyPeriodTiersToTheirLimits();
        Refresh();
        Click(m_panel, "BuyBtn");
        // The fourth field follows the tier's price, 600 for ¥6 and 12800 for ¥128, and the last
        // two fields change with the tier as well.
        Assert.Equal(new object[] { 12800, 7, "1" }, new[] { PaySDK.Orders[1][3], PaySDK.Orders[1][13], PaySDK.Orders[1][14] });
    }

    [Fact]
    public void CloseClosesTheUI()
    {
        UIManager.ShowUI(876, null);

        Click(m_panel, "CloseBtn");

        Assert.DoesNotContain(876, UIManager.OpenUIs);
    }

    [Fact]
    public void PriceShowsTheStoresTextWhenItHasTheProduct()
    {
        // The key matches the product string in the order, and the shown price becomes the symbol
        // followed by realPrice.
        PaySDK.Products["gift.daily"] = new ProductInfoData { currencySymbol = "$", realPrice = "0.99" };

        ShowPack(12);

        Assert.Equal("$0.99", Price);
    }

    /// <summary>Sets a purchase count as the server would, then shows the price of the tier picked again.</summary>
    private string PriceAfter(int mdId, int value)
    {
        SetMission(mdId, value);
        Refresh();
        return Price;
    }

    [Fact]
    public void PeriodLimitsCountOnlyTheCurrentPeriod()
    {
        ShowPack(12);
        // A count of 0 keeps the daily tier, and five buys stamped one day back are ignored
        // because only the current period's stamp counts.
        Assert.Equal("¥6", PriceAfter(101, Count(ERefreshType.Daily, 0)));
        Assert.Equal("¥6", PriceAfter(101, Count(ERefreshType.Daily, 5, 1)));
        Assert.Equal("¥30", PriceAfter(101, Count(ERefreshType.Daily, 1)));
        Assert.Equal("¥30", PriceAfter(102, Count(ERefreshType.Weekly, 1)));
        Assert.Equal("¥68", PriceAfter(102, Count(ERefreshType.Weekly, 2)));
        // A monthly buy from the previous month does not use up the monthly tier, so ¥68 stays
        // until one is stored for this month.
        Assert.Equal("¥68", PriceAfter(103, Count(ERefreshType.Month, 1, 1)));
        Assert.Equal("¥128", PriceAfter(103, Count(ERefreshType.Month, 1)));
    }

    [Fact]
    public void MissingRmbRowAndNegativeMDIdAreNotBuyableWhileNoLimitIs()
    {
        ShowPack(13);
        Assert.Equal("¥98", Price);
        // Pack 13 starts at ¥98, and a plain 1 in mission 105 moves the pick to a ¥1 tier that
        // still shows its buy button.
        Assert.Equal("¥1", PriceAfter(105, 1));
        Assert.True(Shown(m_panel, "BuyBtn"));
    }

    [Fact]
    public void PackWithNoTiersLeavesTheScreenAsItWas()
    {
        ShowPack(12);

        // Pack 99 yields no tier, so the price and title set by pack 12 stay in place.
        ShowPack(99);

        Assert.Equal("¥6", Price);
        Assert.Equal("Crane Rider Pack", Label(m_panel, "Label1"));
    }
}
