/*
 * Shows one suit row from Tab_TaoZhuangBase as a cell, with its name, unlocked count out of
 * Quantity, lock state, icon, and selection and red-point markers. Init stores the row and calls
 * GetUnLockNum. GetUnLockNum collects the suit's item ids with their slot indices and keeps those
 * that CollectSuitUILogic.IsUnlock reports as unlocked. CheckRedPoint reads that unlocked list and
 * the player's collected suit data, so Init must run before it.
 */
using System.Collections.Generic;
using Shark;
using UnityEngine;
using Games.Item;


public class SuitItem : ComponentBase
{
    #region inspector组件

    GameObject m_unLock;
    GameObject m_lock;
    GameObject m_select;
    UIItemCtrl m_itemCtrl;
    GameObject m_redPoint;
    UILabel m_name;
    UILabel m_unLockNum;

    #endregion

    #region 变量
    /// <summary>
    /// Maps each suit item id to its slot: 0 to 3 for the shared items, 4 to 6 for hair, clothes
    /// and weapon at the current MenPai index.
    /// </summary>
    private Dictionary<int, int> m_suitItemsDict = new Dictionary<int, int>();
    /// <summary>
    /// Unlocked item ids from the latest GetUnLockNum call.
    /// </summary>
    private List<int> m_unlockItemList = new List<int>();

    int m_BitNum;
    Tab_TaoZhuangBase m_data;
    public Tab_TaoZhuangBase Data => m_data;
    #endregion

    #region 属性

    private List<SMDWuShuangSuit> CollectSuitData
    {
        get
        {
            return GameManager.gameManager.PlayerDataPool.CollectSuitData.Suits;
        }
    }
    #endregion

    #region UI事件
    void InitInspector()
    {
        var attr = GetAttrList();
        var gos = attr.m_lstGameObj;
        m_unLock = gos[0];
        m_lock = gos[1];
        m_select = gos[2];
        m_itemCtrl = CheckAndAddComp<UIItemCtrl>(gos[3]);
        m_redPoint = gos[4];
        var texts = attr.m_lstLabel;
        m_name = texts[0];
        m_unLockNum = texts[1];
    }
    #endregion

    #region 通用函数
    public override void Awake()
    {
        m_BitNum = Utils.GetBitNumOfItemShowTypeList(20000);
        InitInspector();
    }

    public override void OnEnable()
    {

    }

    public override void OnDisable()
    {

    }

    public void Init(Tab_TaoZhuangBase vData)
    {
        m_data = vData;
        m_name.text = vData.Name;

        int num = GetUnLockNum();
        // Shown in full-width brackets, for example （3/7） when 3 of 7 are unlocked.
        m_unLockNum.text = "（" + num.ToString() + "/" + vData.Quantity.ToString() + "）";

        // The cell counts as unlocked once any single item is unlocked.
        bool active = num > 0;
        m_unLock.SetActive(active);
        m_lock.SetActive(!active);

        CItem item = new CItem();
        item.ItemId = vData.Icon;
        m_itemCtrl.ChangeItem(item, m_BitNum);
        m_itemCtrl.SetLock(!active);
    }

    public void SetSelect(bool active)
    {
        if(active != m_select.activeSelf)
        {
            m_select.SetActive(active);
        }
    }

    private int GetUnLockNum()
    {
        // Both collections are cleared so results from an earlier row do not carry over.
        m_suitItemsDict.Clear();
        m_unlockItemList.Clear();
        // Dictionary.Add throws on a repeated key, so the row's item ids must be distinct across
        // all seven slots.
        if (m_data.ItemIdList[0] != -1)
            m_suitItemsDict.Add(m_data.ItemIdList[0], 0);
        if (m_data.ItemIdList[1] != -1)
            m_suitItemsDict.Add(m_data.ItemIdList[1], 1);
        if (m_data.ItemIdList[2] != -1)
            m_suitItemsDict.Add(m_data.ItemIdList[2], 2);
        if (m_data.ItemIdList[3] != -1)
            m_suitItemsDict.Add(m_data.ItemIdList[3], 3);
        //查看门派类型
        var menpaiIndex = CollectSuitUILogic.GetTabDataIndexByMenPai();
        if (m_data.MenPaiHairList[menpaiIndex] != -1)
            m_suitItemsDict.Add(m_data.MenPaiHairList[menpaiIndex], 4);
        if (m_data.MenPaiClothesList[menpaiIndex] != -1)
            m_suitItemsDict.Add(m_data.MenPaiClothesList[menpaiIndex], 5);
        if (m_data.MenPaiWeaponList[menpaiIndex] != -1)
            m_suitItemsDict.Add(m_data.MenPaiWeaponList[menpaiIndex], 6);

        List<int> list = new List<int>(m_suitItemsDict.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            // IsUnlock receives the item id together with its slot index.
            if (CollectSuitUILogic.IsUnlock(list[i], m_suitItemsDict[list[i]]))
                m_unlockItemList.Add(list[i]);
        }

        return m_unlockItemList.Count;
    }

    public void CheckRedPoint()
    {
        bool vShowRedPoint = false;
        for (int i = 0; i < CollectSuitData.Count; i++)
        {
            if (CollectSuitData[i].BaseID == m_data.ID)
            {
                // A negative SuitID means no attribute level yet, so the first level row is
                // BaseID*100+1, for example 1201 for base 12; otherwise the next row is SuitID+1.
                if (CollectSuitData[i].SuitID < 0)
                {
                    var suitAttrDataId = CollectSuitData[i].BaseID * 100 + 1;
                    var attrData = DataInstance<Tab_TaoZhuangAttr>.Instance.GetDataById(suitAttrDataId);
                    // The red point shows when the unlocked count reaches the next level's
                    // Quantity; a missing level row keeps it hidden.
                    if (attrData != null && m_unlockItemList.Count >= attrData.Quantity)
                        vShowRedPoint = true;
                }
                else
                {
                    var nextSuitAttrDataId = CollectSuitData[i].SuitID + 1;
                    var nextSuitData = DataInstance<Tab_TaoZhuangAttr>.Instance.GetDataById(nextSuitAttrDataId);
                    if (nextSuitData != null && m_unlockItemList.Count >= nextSuitData.Quantity)
                        vShowRedPoint = true;
                }
                // Only the first entry matching this base is checked; with no match the red point
                // stays hidden.
                break;
            }
        }
        m_redPoint.SetActive(vShowRedPoint);
    }
    #endregion
}
