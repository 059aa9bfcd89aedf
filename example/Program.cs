/*
 * Runs the three panels without the engine. SetPlayer first writes fixed player, login and mission
 * values into the shared singletons, so they are in place before any panel's Awake or OnEnable
 * runs. Each panel is then built from Prefabs and started, and clicks are sent to named children.
 * After each step Print dumps the shown object tree with the orders, claim packets, open UIs,
 * return path and last sound recorded so far. Those records are shared static lists, so a printout
 * also holds entries from earlier steps unless something removed them.
 */
using System;
using System.Linq;
using Games.Global;
using Games.GlobeDefine;
using Games.Item;
using Shark;
using UnityEngine;

/// <summary>
/// Does the host's part, which the Unity engine plays in the game: sets the player's state as the
/// server would send it, builds the panels from their prefabs, makes the lifecycle calls and the
/// clicks, and prints after each step what is shown and what the stand-ins received.
/// Argument: the gift pack id (12 when none is given).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // A non-numeric argument makes int.Parse throw; "7" runs pack 7.
        int packId = args.Length > 0 ? int.Parse(args[0]) : 12;
        SetPlayer();

        GameObject conPurchase = null;
        // The shown ShowUI adds 876 to OpenUIs and calls the callback at once, so conPurchase is
        // set before Start uses it.
        UIManager.ShowUI(876, (bool bSync, object[] vParam) =>
        {
            conPurchase = Prefabs.ConPurchase();
        });
        // Update runs once, after Awake and OnEnable.
        Start(conPurchase).Update();
        // FireEvent<int> reaches only handlers registered as Action<int>; handlers of another type
        // are silently skipped.
        CEventManager.Instance.FireEvent(EEventType.Event_ConPurchaseUpdate, packId);
        Print("Gift pack " + packId, conPurchase);
        Click(conPurchase, "BuyBtn");
        // A null root prints only the recorded orders, packets and UI state, not a tree.
        Print("Gift pack: buy clicked", null);
        Click(conPurchase, "CloseBtn");
        Print("Gift pack: close clicked", null);

        GameObject firstRecharge = Prefabs.NewFirstRecharge();
        Start(firstRecharge);
        Print("First purchase: opened", firstRecharge);
        // Day buttons are children named "1" to "3".
        Click(firstRecharge, "2");
        Print("First purchase: day 2 clicked", firstRecharge);
        Click(firstRecharge, "GetBtn");
        Print("First purchase: claim clicked", null);
        Click(firstRecharge, "3");
        Print("First purchase: day 3 clicked", firstRecharge);
        Click(firstRecharge, "PayBtn");
        Print("First purchase: pay clicked", null);

        // The first access reads Tables/TaoZhuangBase.txt, and rows come in file order.
        foreach (Tab_TaoZhuangBase row in DataInstance<Tab_TaoZhuangBase>.Instance.ListData)
        {
            GameObject suitItem = Prefabs.SuitItem();
            SuitItem item = (SuitItem)Start(suitItem);
            item.Init(row);
            item.CheckRedPoint();
            // This is a reference comparison, so only the first row is selected; an empty table
            // never reaches ListData[0].
            item.SetSelect(row == DataInstance<Tab_TaoZhuangBase>.Instance.ListData[0]);
            Print("Outfit set " + row.ID, suitItem);
        }
    }

    private static void SetPlayer()
    {
        PlayerData player = GameManager.gameManager.PlayerDataPool;
        player.Money.m_YuanBao = 2880;
        player.MainPlayerBaseAttr.Level = 45;
        player.MainPlayerBaseAttr.RoleName = "Lin";
        player.VipLvl = 3;
        player.NewFirstTabID = 1700;
        // This is one day before now in ticks.
        player.FirstRechargeTime = DateTime.Now.AddDays(-1).Ticks;
        // GetTabDataIndexByMenPai gives 20 / 10 - 1 = 1, the second entry of per-sect lists.
        player.AttrData.MenPai = 20;
        // IsUnlock checks only membership in this list and ignores its slot argument.
        player.CollectSuitData.UnlockItemIds.AddRange(new[] { 41201, 41202, 42201, 42101 });
        // A negative SuitID means no bonus tier has been claimed for base 12.
        player.CollectSuitData.Suits.Add(new SMDWuShuangSuit { BaseID = 12, SuitID = -1 });
        GameManager.gameManager.MissionManager.Missions.SetMissionDataById(EMissionDataId.EMD_TotalRMBRechargeMoney, 600);
        GameManager.gameManager.LoginInfo.AccData.m_nServerId = 7;
        GameManager.gameManager.LoginInfo.AccData.m_strServerName = "Jade Valley";
        ObjManager.Instance.MainPlayer.GUID = 100200300;
    }

    /// <summary>
    /// Awake, then OnEnable, as the engine calls them when a prefab is shown.
    /// </summary>
    private static ComponentBase Start(GameObject root)
    {
        // This finds the panel script the prefab added, as its ComponentBase.
        ComponentBase panel = root.GetComponent<ComponentBase>();
        panel.Awake();
        panel.OnEnable();
        return panel;
    }

    private static void Click(GameObject root, string name)
    {
        // Find looks only at direct children, and a missing name throws here; SendMessage calls
        // OnClick on every script on that object.
        root.transform.Find(name).gameObject.SendMessage("OnClick");
    }

    private static void Print(string step, GameObject root)
    {
        Console.WriteLine("== " + step);
        if (root != null)
            Print(root.transform, root.name);
        // Each order is the argument array given to PaySDK.Pay, with its values joined by commas.
        Console.WriteLine("  orders: " + string.Join(" | ", PaySDK.Orders.Select(order => string.Join(",", order))));
        // OfType keeps only CG_RewardType packets, so other packets are not listed.
        Console.WriteLine("  packets: " + string.Join(" | ", NetworkSystem.Instance.SentPackets.OfType<CG_RewardType>().Select(p => "CG_RewardType " + p.Type + " " + p.nParam1)));
        Console.WriteLine("  open UIs: " + string.Join(",", UIManager.OpenUIs) + "; return path: " + string.Join(",", UIManager.ReturnPath)
            + "; sound: " + GameManager.gameManager.SoundManager.LastSoundEffect);
    }

    /// <summary>
    /// Prints a shown object with what it shows, then its shown children.
    /// </summary>
    private static void Print(Transform node, string path)
    {
        // activeSelf is checked before recursing, so a hidden object's whole subtree is skipped.
        if (!node.gameObject.activeSelf)
            return;
        string line = "  " + path;
        UILabel label = node.GetComponent<UILabel>();
        if (label?.text != null)
            line += " label \"" + label.text + "\"";
        UISprite sprite = node.GetComponent<UISprite>();
        if (sprite?.spriteName != null)
            line += " sprite " + sprite.spriteName;
        UITexture texture = node.GetComponent<UITexture>();
        if (texture?.mainTexture != null)
            line += " texture " + texture.mainTexture.name;
        UIItemCtrl item = node.GetComponent<UIItemCtrl>();
        // An example is " item 41201 x1 locked".
        if (item?.m_item != null)
            line += " item " + item.m_item.ItemId + " x" + item.m_item.ItemCount + (item.m_isLock ? " locked" : "");
        UIModel model = node.GetComponent<UIModel>();
        if (model?.m_resPath != null)
            line += " model " + model.m_resPath;
        CombatShow combat = node.GetComponent<CombatShow>();
        // A combat value of 0 is treated as none.
        if (combat != null && combat.m_combat != 0)
            line += " combat " + combat.m_combat;
        UIButton button = node.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
            line += " (disabled)";
        Console.WriteLine(line);
        // The walk is depth-first in child order, building paths such as ConPurchase/BuyBtn/Label.
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            Print(child, path + "/" + child.name);
        }
    }
}
