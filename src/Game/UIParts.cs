using UnityEngine;

/// <summary>
/// Shows a character model in the UI; the drawing is the engine's, this keeps what is shown.
/// </summary>
public class UIModel : MonoBehaviour
{
    public string m_resPath;
    public int m_modelId;

    public void ShowUIModel(string resPath, int id)
    {
        m_resPath = resPath;
        m_modelId = id;
    }
}

public class CombatShow : MonoBehaviour
{
    public int m_combat;

    public void SetCombat(int value)
    {
        m_combat = value;
    }
}

/// <summary>
/// A sprite that can be drawn greyed out.
/// </summary>
public class GrayUISprite : UISprite
{
}

/// <summary>
/// The limited-time bag that is selected in its list.
/// </summary>
public class LimitSpecialDiscountItem : MonoBehaviour
{
    public static LimitSpecialDiscountItem select;

    public Tab_TimeLimitBag data;
}

public static class CollectSuitUILogic
{
    /// <summary>
    /// The index of the player's sect in per-sect lists: MenPai 10 is 0, 20 is 1.
    /// </summary>
    public static int GetTabDataIndexByMenPai()
    {
        return GameManager.gameManager.PlayerDataPool.AttrData.MenPai / 10 - 1;
    }

    public static bool IsUnlock(int itemId, int slot)
    {
        return GameManager.gameManager.PlayerDataPool.CollectSuitData.UnlockItemIds.Contains(itemId);
    }
}

namespace Games.Item
{
    public class CItem
    {
        public int ItemId;
        public int ItemCount;
    }

    /// <summary>
    /// One item slot; keeps the item it shows, its lock and its click mode.
    /// </summary>
    public class UIItemCtrl : MonoBehaviour
    {
        public CItem m_item;
        public int m_bitNum;
        public bool m_isLock;
        public bool m_noneBtnAndNoneGetPath;

        public void ChangeItem(CItem item, int bitNum)
        {
            m_item = item;
            m_bitNum = bitNum;
        }

        public void SetLock(bool isLock)
        {
            m_isLock = isLock;
        }

        public void SetBtnOnClickNoneBtnAndNoneGetPath()
        {
            m_noneBtnAndNoneGetPath = true;
        }
    }
}

namespace Games.FakeObject
{
    public class FakeObject
    {
    }
}

namespace Games.GlobeDefine
{
    /// <summary>
    /// Request to claim a reward: Type picks the kind, nParam1 the row.
    /// </summary>
    public class CG_RewardType
    {
        public int Type;
        public int nParam1;
    }
}
