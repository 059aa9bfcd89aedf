/*
 * Gives each test fresh game state and reaches into the panel's object tree by slash-separated
 * child paths. The constructor replaces the game manager and event manager and empties the static
 * UI, network and payment records, so no test sees another's opened UIs, packets or orders. Open
 * makes the host's lifecycle calls, and the remaining helpers read labels, visibility and item ids
 * and counts, or send a click.
 */
using System.Linq;
using Games.Global;
using Games.Item;
using Shark;
using UnityEngine;
using Xunit;

// The game's managers are static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part as the example does, on fresh game state for each test.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        // A new GameManager also means fresh mission data and player data, which tests then set
        // through SetMission and Player.
        GameManager.gameManager = new GameManager();
        CEventManager.Instance = new CEventManager();
        UIManager.OpenUIs.Clear();
        UIManager.ReturnPath.Clear();
        NetworkSystem.Instance.SentPackets.Clear();
        PaySDK.Orders.Clear();
        PaySDK.Products.Clear();
    }

    protected static PlayerData Player => GameManager.gameManager.PlayerDataPool;

    protected static void SetMission(int id, int value)
    {
        GameManager.gameManager.MissionManager.Missions.SetMissionDataById((EMissionDataId)id, value);
    }

    protected static T Open<T>(GameObject root) where T : ComponentBase
    {
        T panel = root.GetComponent<T>();
        // Awake runs before OnEnable, as the host calls them; a missing component throws
        // NullReferenceException here.
        panel.Awake();
        panel.OnEnable();
        return panel;
    }

    protected static GameObject Find(GameObject root, string path)
    {
        Transform node = root.transform;
        // Each segment matches only a direct child, so "BuyBtn/Label" finds BuyBtn under the root
        // and then Label under it; a missing segment throws NullReferenceException.
        foreach (string name in path.Split('/'))
        {
            node = node.Find(name);
        }
        return node.gameObject;
    }

    protected static string Label(GameObject root, string path) => Find(root, path).GetComponent<UILabel>().text;

    protected static bool Shown(GameObject root, string path) => Find(root, path).activeSelf;

    /// <summary>
    /// SendMessage invokes a public parameterless OnClick on every component of the node that has
    /// one.
    /// </summary>
    protected static void Click(GameObject root, string path) => Find(root, path).SendMessage("OnClick");

    protected static string Item(GameObject go)
    {
        CItem item = go.GetComponent<UIItemCtrl>().m_item;
        // Gives strings like "20001 x5", the form all item assertions compare against.
        return item.ItemId + " x" + item.ItemCount;
    }

    /// <summary>The items shown in a grid, in order.</summary>
    protected static string[] GridItems(GameObject root, string path)
    {
        Transform grid = Find(root, path).transform;
        // Hidden children are skipped, so a grid with spare inactive slots lists only the items it
        // shows, in child order.
        return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject).Where(go => go.activeSelf).Select(Item).ToArray();
    }
}
