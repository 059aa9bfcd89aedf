/*
 * Checks one row of the suit collection list. The constructor picks a sect and unlocks four item
 * ids before opening the row; Init shows a set's name, unlocked count and lock state, and
 * CheckRedPoint decides the red dot from the player's suit records and unlocked items. The
 * RedPoint helper stores a single suit record, re-initialises set 12, and reports the dot.
 */
using Shark;
using UnityEngine;
using Xunit;

public class SuitItemTests : HostTest
{
    private readonly GameObject m_row = Prefabs.SuitItem();
    private readonly SuitItem m_item;

    public SuitItemTests()
    {
        Player.AttrData.MenPai = 20;
        // Shared pieces 41201 and 41202 and sect piece 42201 of set 12; 42101 is another sect's.
        Player.CollectSuitData.UnlockItemIds.AddRange(new[] { 41201, 41202, 42201, 42101 });
        // Opened only after the unlocks are in place, so the row's own Awake and OnEnable already
        // see them.
        m_item = Open<SuitItem>(m_row);
    }

    private bool RedPoint(int baseId, int suitId)
    {
        // Only one record exists at a time, so each call checks exactly the given base and suit
        // id.
        Player.CollectSuitData.Suits.Clear();
        Player.CollectSuitData.Suits.Add(new SMDWuShuangSuit { BaseID = baseId, SuitID = suitId });
        // Init runs before CheckRedPoint so the row works with set 12 whatever an earlier call
        // showed.
        m_item.Init(DataInstance<Tab_TaoZhuangBase>.Instance.GetDataById(12));
        m_item.CheckRedPoint();
        return Shown(m_row, "RedPoint");
    }

    [Fact]
    public void InitShowsTheSetAndItsUnlockedCount()
    {
        m_item.Init(DataInstance<Tab_TaoZhuangBase>.Instance.GetDataById(12));

        Assert.Equal("Moonlit Robe", Label(m_row, "Name"));
        // Three of the four unlocks count for set 12; 42101 does not.
        Assert.Equal("（3/7）", Label(m_row, "UnLockNum"));
        Assert.True(Shown(m_row, "UnLock"));
        Assert.False(Shown(m_row, "Lock"));
        // The icon shows the set's item with count 0.
        Assert.Equal("40012 x0", Item(Find(m_row, "Icon")));
        Assert.False(Find(m_row, "Icon").GetComponent<Games.Item.UIItemCtrl>().m_isLock);

        m_item.Init(DataInstance<Tab_TaoZhuangBase>.Instance.GetDataById(13));

        // Set 13 has none of the unlocked ids, so the row shows Lock and a locked icon.
        Assert.Equal("（0/5）", Label(m_row, "UnLockNum"));
        Assert.True(Shown(m_row, "Lock"));
        Assert.False(Shown(m_row, "UnLock"));
        Assert.True(Find(m_row, "Icon").GetComponent<Games.Item.UIItemCtrl>().m_isLock);
    }

    [Fact]
    public void SetSelectShowsAndHidesTheFrame()
    {
        m_item.SetSelect(true);
        Assert.True(Shown(m_row, "Select"));

        m_item.SetSelect(false);
        Assert.False(Shown(m_row, "Select"));
    }

    [Fact]
    public void RedPointShowsForTheFirstTierAndAfterAClaim()
    {
        // Suit id -1 with three pieces of set 12 unlocked shows the dot.
        Assert.True(RedPoint(12, -1));

        Assert.False(RedPoint(12, 1201));
        Player.CollectSuitData.UnlockItemIds.AddRange(new[] { 41203, 43201 });
        // Record 1201 gets no dot with three pieces but does once 41203 and 43201 are added.
        Assert.True(RedPoint(12, 1201));
    }

    [Fact]
    public void RedPointRules()
    {
        // No record for the set.
        Assert.False(RedPoint(13, -1));
        // The next tier after the last one does not exist.
        Player.CollectSuitData.UnlockItemIds.AddRange(new[] { 41203, 43201 });
        Assert.False(RedPoint(12, 1202));
        // The first tier is not reached.
        Player.CollectSuitData.UnlockItemIds.Clear();
        Player.CollectSuitData.UnlockItemIds.Add(41201);
        // One unlocked piece gives no dot for suit id -1, where three pieces did.
        Assert.False(RedPoint(12, -1));
    }
}
