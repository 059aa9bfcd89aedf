/*
 * Checks the first-recharge panel's day buttons, reward display and claim and pay actions. The
 * constructor sets the tab id, sect, a first recharge one day ago and a 600 recharge total; Open
 * builds a new panel, so a test can change these values before opening. Day buttons are children
 * named "1" to "3", and DayStyles sums up each one's sprite, labels and dot in one string for
 * comparison.
 */
using System;
using System.Linq;
using Games.Global;
using Games.GlobeDefine;
using Shark;
using UnityEngine;
using Xunit;

public class NewFirstRechargePanelTests : HostTest
{
    private GameObject m_panel;

    public NewFirstRechargePanelTests()
    {
        Player.NewFirstTabID = 1700;
        Player.AttrData.MenPai = 20;
        Player.FirstRechargeTime = DateTime.Now.AddDays(-1).Ticks;
        SetMission((int)EMissionDataId.EMD_TotalRMBRechargeMoney, 600);
    }

    private void Open()
    {
        // A fresh prefab on each call, so the field holds the panel of the most recent Open.
        m_panel = Prefabs.NewFirstRecharge();
        Open<NewFirstRechargePanel>(m_panel);
    }

    /// <summary>
    /// In the tests below the day being shown gets the sprite ending in 2 with "label", the others
    /// the plain sprite with "label (1)"; " dot" marks a visible red point.
    /// </summary>
    private string[] DayStyles => new[] { "1", "2", "3" }.Select(day => Find(m_panel, day).GetComponent<GrayUISprite>().spriteName
        + (Shown(m_panel, day + "/label") ? " label" : "") + (Shown(m_panel, day + "/label (1)") ? " label (1)" : "")
        + (Shown(m_panel, day + "/RedPoint") ? " dot" : "")).ToArray();

    [Fact]
    public void OpeningShowsDayOne()
    {
        Open();

        Assert.Equal("NewFirstWorld2", Find(m_panel, "Sprite2").GetComponent<UISprite>().spriteName);
        Assert.True(Shown(m_panel, "Model"));
        Assert.False(Shown(m_panel, "CardShow"));
        Assert.Equal("Model/Char/Swordsman", Find(m_panel, "Model").GetComponent<UIModel>().m_resPath);
        Assert.Equal(35000, Find(m_panel, "Combat").GetComponent<CombatShow>().m_combat);
        Assert.Equal(new[] { "30201 x1", "20001 x2", "20003 x4" }, GridItems(m_panel, "ItemGrid"));
        // With 600 paid and the first recharge a day ago, days one and two carry dots and day
        // three does not.
        Assert.Equal(new[] { "FirstRechargeMidBtn2 label dot", "FirstRechargeMidBtn label (1) dot", "FirstRechargeMidBtn label (1)" }, DayStyles);
        Assert.True(Shown(m_panel, "GetBtn/RedPoint"));
    }

    [Fact]
    public void ClickingADayShowsThatDay()
    {
        Open();

        // The button's name is taken as the day number, which is why renaming "1" below stops its
        // click from working.
        Click(m_panel, "2");

        Assert.False(Shown(m_panel, "Model"));
        Assert.True(Shown(m_panel, "CardShow"));
        Assert.Equal("Card_801", Find(m_panel, "CardShow").GetComponent<UISprite>().spriteName);
        Assert.Equal(28000, Find(m_panel, "Combat").GetComponent<CombatShow>().m_combat);
        Assert.Equal(new[] { "30202 x1", "20002 x1", "20005 x3" }, GridItems(m_panel, "ItemGrid"));
        Assert.Equal(new[] { "FirstRechargeMidBtn label (1) dot", "FirstRechargeMidBtn2 label dot", "FirstRechargeMidBtn label (1)" }, DayStyles);

        // A button whose name is not a number does nothing.
        Find(m_panel, "1").name = "one";
        Click(m_panel, "one");
        Assert.True(Shown(m_panel, "CardShow"));
    }

    [Fact]
    public void ClaimPlaysTheSoundAndSendsTheRequest()
    {
        Open();

        Click(m_panel, "GetBtn");

        Assert.Equal(22021, GameManager.gameManager.SoundManager.LastSoundEffect);
        CG_RewardType reward = Assert.IsType<CG_RewardType>(Assert.Single(NetworkSystem.Instance.SentPackets));
        // nParam1 is the tab id set in the constructor.
        Assert.Equal(new[] { 16, 1700 }, new[] { reward.Type, reward.nParam1 });
    }

    [Fact]
    public void PayOpensTheShopOnTheReturnPath()
    {
        int switched = 0;
        CEventManager.Instance.RegisterEvent<Action>(EEventType.Event_SwitchPanel, arg => switched++);
        // With nothing paid the pay button is the one shown.
        SetMission((int)EMissionDataId.EMD_TotalRMBRechargeMoney, 0);
        Open();

        Click(m_panel, "PayBtn");

        // Two entries are pushed in this order, then UI 309 is opened and Event_SwitchPanel fires
        // exactly once.
        Assert.Equal(new[] { (852, 2), (309, 1) }, UIManager.ReturnPath);
        Assert.Contains(309, UIManager.OpenUIs);
        Assert.Equal(1, switched);
    }

    [Fact]
    public void EventsRefreshTheButtonsAndTheModel()
    {
        Open();
        // Bit 1 (value 2) of mission 201 makes day one count as claimed here: HasGot replaces
        // GetBtn and day one's dot goes away.
        SetMission(201, 1 << 1);

        CEventManager.Instance.FireEvent(EEventType.Event_NewFirstSwitchTab);

        Assert.True(Shown(m_panel, "HasGot"));
        Assert.False(Shown(m_panel, "GetBtn"));
        Assert.False(Shown(m_panel, "1/RedPoint"));
        // The bool argument sets the model's visibility directly.
        CEventManager.Instance.FireEvent(EEventType.Event_NewFirstRechargeUIModelUpdate, false);
        Assert.False(Shown(m_panel, "Model"));
        CEventManager.Instance.FireEvent(EEventType.Event_NewFirstRechargeUIModelUpdate, true);
        Assert.True(Shown(m_panel, "Model"));
    }

    [Fact]
    public void ButtonRules()
    {
        // Paid less than the day's price: the pay button, no dots.
        SetMission((int)EMissionDataId.EMD_TotalRMBRechargeMoney, 599);
        Open();
        Assert.True(Shown(m_panel, "PayBtn"));
        Assert.False(Shown(m_panel, "GetBtn"));
        Assert.False(Shown(m_panel, "1/RedPoint"));

        // Paid today: day two's claim button is shown but disabled, without a dot.
        SetMission((int)EMissionDataId.EMD_TotalRMBRechargeMoney, 600);
        // The panel is not reopened; clicking day two makes it read the new total and time again.
        Player.FirstRechargeTime = DateTime.Now.Ticks;
        Click(m_panel, "2");
        Assert.True(Shown(m_panel, "GetBtn"));
        Assert.False(Find(m_panel, "GetBtn").GetComponent<UIButton>().isEnabled);
        Assert.False(Shown(m_panel, "GetBtn/RedPoint"));
        Assert.False(Shown(m_panel, "2/RedPoint"));
        Assert.True(Shown(m_panel, "1/RedPoint"));
    }
}
