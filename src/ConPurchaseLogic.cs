/*
 * Shows one group of continuous gift bags and lets the player buy the current step. An
 * Event_ConPurchaseUpdate event carries a group id. GetTab uses it to collect the table rows whose
 * Id divided by 100 equals that id. InitAll then picks the first row whose RMB entry can still be
 * bought, or falls back to the last row marked as bought. InitRight resolves that row's RMB entry
 * into vRmbData, which UpdateTextureAndBuyBtn and BuyBtnOnClick read afterwards, and the
 * argument-free update event redraws from the rows already held.
 */
using UnityEngine;
using Shark;
using Games.Item;
using Games.FakeObject;
using System;
using System.Collections.Generic;

public class ConPurchaseLogic : ComponentBase
{
    #region InspectorVariables
    private CombatShow m_Combat;
    private UIGrid m_LAttrGrid;
    private GameObject m_LLabelObj;
    private UIModel m_LModel;
    private GameObject m_RLItemObj;
    private GameObject m_RSkillObj;
    private UIGrid m_RItemGrid;
    private GameObject m_RItem;
    private UIButton m_BuyBtn;
    private GameObject m_TimeObj;
    private UIButton m_CloseBtn;
    private GameObject m_HasBuyObj;
    private UITexture m_LTexture1;
    private UITexture m_LTexture2;
    private UITexture m_RTTexture;

    private UILabel m_RTimeLabel;
    private UILabel m_LLabel1;
    private UILabel m_LLabel2;
    private UILabel m_RTLabel1;
    private UILabel m_RTLabel2;

    private Tab_RMB vRmbData;    //购买的礼包档位数据

    private Tab_ContinuousGiftBags vConPurTab;  //页面显示数据
    /// <summary>
    /// Empty nodes created once in Awake and passed to the grid helpers: itemRoot01 with the reward
    /// grid, itemRoot02 with the attribute grid.
    /// </summary>
    private GameObject itemRoot01;
    private GameObject itemRoot02;

    #endregion

    private int m_BitNum;       //道具品质标识
    /// <summary>
    /// Seconds component last written by UpdateEndTime, so the label text is rebuilt only when that
    /// value changes.
    /// </summary>
    private int m_lastSecond;

    private FakeObject FakeObj; //假人模型
    /// <summary>
    /// Rows of the selected group in table order, rebuilt by GetTab; InitAll scans it to pick the
    /// row on display.
    /// </summary>
    private List<Tab_ContinuousGiftBags> tabList;

    public override void Awake()
    {
        if (itemRoot01 == null)
        {
            itemRoot01 = UIManager.CreateEmptyNode(this.gameObject);
        }
        if (itemRoot02 == null)
        {
            itemRoot02 = UIManager.CreateEmptyNode(this.gameObject);
        }
        // Quality flag value handed to every UIItemCtrl.ChangeItem call in this view.
        m_BitNum = Utils.GetBitNumOfItemShowTypeList(19000);
        InitInspec();
        // Awake calls OnEnable directly, and Unity calls OnEnable again itself; OnEnable drops any
        // earlier registration first, so each handler stays registered once.
        OnEnable();
    }

    public override void OnEnable()
    {
        OnDisable();
        // Each update event carries a group id, which GetTab turns into a fresh row list before
        // redrawing.
        CEventManager.Instance.RegisterEvent<int>(EEventType.Event_ConPurchaseUpdate, GetTab);
        // This event takes no argument and redraws from the row list already held in tabList.
        CEventManager.Instance.RegisterEvent(EEventType.Event_Event_ConPurchaseUIUpdate, InitAll);
    }
    public override void OnDisable()
    {
        CEventManager.Instance.UnRegisterEvent<int>(EEventType.Event_ConPurchaseUpdate, GetTab);
        CEventManager.Instance.UnRegisterEvent(EEventType.Event_Event_ConPurchaseUIUpdate, InitAll);
    }

    public override void OnDestroy()
    {
        OnDisable();
    }

    public override void Update()
    {
        // The countdown is refreshed on each Update call only while the timer object is shown;
        // InitInspec hides it at start.
        if (m_TimeObj.activeSelf)
        {
            Tab_TimeLimitBag vCurBagData = LimitSpecialDiscountItem.select.data;
            // CurServerTime is multiplied by 10000 to get DateTime ticks of 100 ns each, so the
            // value is read as milliseconds since year one.
            DateTime NowTime = new DateTime(ServerTimeHelper.CurServerTime * 10000);
            DateTime EngTime = NowTime;

            // For OpenType 1 the end is midnight of the server open date plus OpenServerDay days;
            // for any other type EngTime equals NowTime and the label is left as it is.
            if (vCurBagData.OpenType == 1)
            {
                EngTime = GameManager.gameManager.ServerCfg.ServerOpenDate.Date.AddDays(vCurBagData.OpenServerDay);
            }

            if (EngTime > NowTime)
            {
                TimeSpan vTimeSpan = EngTime - NowTime;
                // Only the Hours, Minutes and Seconds components are passed, so whole days are
                // left out: 1 day 2 h 3 min 4 s is passed as 2, 3, 4.
                m_RTimeLabel.text = StrDictionary.GetClientDictionaryString(123000, vTimeSpan.Hours, vTimeSpan.Minutes, vTimeSpan.Seconds);
            }
        }

    }

    void InitInspec()
    {
        var attr = GetAttrList();
        // Indices follow the order of the inspector lists on the prefab, so reordering them there
        // changes which widget each field gets.
        m_Combat = CheckAndAddComp<CombatShow>(attr.m_lstGameObj[0]);
        m_LAttrGrid = attr.m_lstGameObj[1].GetComponent<UIGrid>();
        m_LLabelObj = attr.m_lstGameObj[2];
        m_LModel = CheckAndAddComp<UIModel>(attr.m_lstGameObj[3]);
        m_RLItemObj = attr.m_lstGameObj[4];
        m_RSkillObj = attr.m_lstGameObj[5];
        m_RItemGrid = attr.m_lstGameObj[6].GetComponent<UIGrid>();
        m_RItem = attr.m_lstGameObj[7];
        m_BuyBtn = attr.m_lstGameObj[8].GetComponent<UIButton>();
        m_TimeObj = attr.m_lstGameObj[9];
        m_CloseBtn = attr.m_lstGameObj[10].GetComponent<UIButton>();
        m_HasBuyObj = attr.m_lstGameObj[11];

        // Only label slots 0, 1, 3 and 5 are read here.
        m_LLabel1 = attr.m_lstLabel[0];
        m_RTLabel1 = attr.m_lstLabel[1];
        m_RTLabel2 = attr.m_lstLabel[3];
        m_LLabel2 = attr.m_lstLabel[5];

        m_LTexture2 = attr.m_lstTexture[1];

        // The null-conditional leaves m_RTimeLabel null when no child named Time exists.
        m_RTimeLabel = m_TimeObj.transform.Find("Time")?.GetComponent<UILabel>();
        m_TimeObj.gameObject.SetActive(false);

        m_BuyBtn.onClick.Add(new EventDelegate(BuyBtnOnClick));
        m_CloseBtn.onClick.Add(new EventDelegate(CloseBtnOnClick));
    }

    private void GetTab(int tabId)
    {
        // A new list is built on each call, so rows from the previous group are dropped.
        tabList = new List<Tab_ContinuousGiftBags>();
        var dataList = DataInstance<Tab_ContinuousGiftBags>.Instance.ListData;
        for (int i = 0; i < dataList.Count; i++)
        {
            // Integer division groups rows by id: ids 1200 to 1299 all belong to group 12.
            if (dataList[i].Id / 100 == tabId)
            {
                tabList.Add(dataList[i]);
            }
        }

        InitAll();
    }

    private void InitAll()
    {
        // Reset first so that a group with no rows leaves vConPurTab null and every Init step
        // returns early.
        vConPurTab = null;
        for (int i = 0; i < tabList.Count; i++)
        {
            // Rows are tried in table order, so the first row still buyable under its RMB limits
            // becomes the current step.
            if (CanBuyItemByRefresh(tabList[i].RMBID))
            {
                vConPurTab = tabList[i];
                break;
            }
        }

        if (vConPurTab == null)
        {
            if (tabList.Count > 0)
            {
                // All rows sold out: the last row stays on display with the bought marker instead
                // of the buy button. With an empty list neither object is toggled.
                vConPurTab = tabList[tabList.Count - 1];
                m_HasBuyObj.gameObject.SetActive(true);
                m_BuyBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            m_HasBuyObj.gameObject.SetActive(false);
            m_BuyBtn.gameObject.SetActive(true);
        }

        // InitRight must run before UpdateTextureAndBuyBtn, since it sets vRmbData from the chosen
        // row and the button price reads it.
        InitRight();
        UpdateTextureAndBuyBtn();
        InitLAttr();
        InitLeft();
    }

    private void InitLeft()
    {
        if (vConPurTab == null)
            return;

        // A -1 entry in StrDicIDList leaves that label's previous text untouched; entry 0 fills
        // m_RTLabel1, entry 1 fills m_LLabel2, entry 2 fills m_LLabel1.
        if (vConPurTab.StrDicIDList[0] != -1)
            m_RTLabel1.text = StrDictionary.GetClientDictionaryString(vConPurTab.StrDicIDList[0]);

        if (vConPurTab.StrDicIDList[1] != -1)
            m_LLabel2.text = StrDictionary.GetClientDictionaryString(vConPurTab.StrDicIDList[1]);

        if (vConPurTab.StrDicIDList[2] != -1)
            m_LLabel1.text = StrDictionary.GetClientDictionaryString(vConPurTab.StrDicIDList[2]);

        // Combat is shown as a raw number unless it is -1.
        if (vConPurTab.Combat != -1)
            m_RTLabel2.text = vConPurTab.Combat.ToString();
    }

    private void InitLAttr()
    {
        if (vConPurTab == null)
            return;

        NGUITools.HideChildren(m_LAttrGrid, itemRoot02, 0);

        // AttrIdList and AttrValueList are read at the same index, so index i pairs an attribute
        // id with its bonus; negative ids create no row.
        for (int i = 0; i < vConPurTab.AttrIdList.Count; i++)
        {
            if (vConPurTab.AttrIdList[i] >= 0)
            {
                var go = NGUITools.GetChild(m_LAttrGrid.gameObject, itemRoot02, m_LLabelObj);
                // The attribute id serves both as the node name and as the dictionary string id
                // for the Name label.
                go.name = vConPurTab.AttrIdList[i].ToString();
                Transform tempTrans = go.transform.Find("Name");
                if (tempTrans != null)
                    tempTrans.GetComponent<UILabel>().text = StrDictionary.GetClientDictionaryString(vConPurTab.AttrIdList[i]);

                tempTrans = go.transform.Find("Count");
                if (tempTrans != null)
                    tempTrans.GetComponent<UILabel>().text = "+" + vConPurTab.AttrValueList[i].ToString();
            }

        }
    }

    private void InitRight()
    {
        if (vConPurTab == null)
            return;

        // Both highlight objects start hidden, and at most one is turned back on below depending
        // on Type.
        m_RSkillObj.SetActive(false);
        m_RLItemObj.SetActive(false);

        Tab_RMB vRmbTab = DataInstance<Tab_RMB>.Instance.GetDataById(vConPurTab.RMBID);
        // When the RMB id is not in the table, vRmbData keeps whatever an earlier row set.
        if (vRmbTab != null)
        {
            vRmbData = vRmbTab;
        }

        NGUITools.HideChildren(m_RItemGrid, itemRoot01, 0);

        for (int i = 0; i < vConPurTab.ItemIdList.Count; i++)
        {
            // ItemIdList and ItemNumList are read at the same index; -1 ids create no cell.
            if (vConPurTab.ItemIdList[i] != -1)
            {
                var go = NGUITools.GetChild(m_RItemGrid.gameObject, itemRoot01, m_RItem);
                go.name = vConPurTab.ItemIdList[i].ToString();
                UIItemCtrl vItemCtrl = CheckAndAddComp<UIItemCtrl>(go);
                CItem vItem = new CItem();
                vItem.ItemId = vConPurTab.ItemIdList[i];
                vItem.ItemCount = vConPurTab.ItemNumList[i];
                vItemCtrl.ChangeItem(vItem, m_BitNum);
                vItemCtrl.SetBtnOnClickNoneBtnAndNoneGetPath();
                // Only z is set to -1000; x and y are kept.
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1000);
            }
        }

        // Reposition runs once after all cells are added, so the grid lays them out together.
        m_RItemGrid.Reposition();

        // Type 1 shows a skill looked up in Tab_SkillEx by ImportantItemId, Type 2 shows
        // ImportantItemId as an item with ImportantItemNum, and other types show neither.
        if (vConPurTab.Type == 1)
        {
            m_RSkillObj.gameObject.SetActive(true);
            Tab_SkillEx vSkillTab = DataInstance<Tab_SkillEx>.Instance.GetDataById(vConPurTab.ImportantItemId);
            if (vSkillTab != null)
            {
                m_RSkillObj.transform.Find("SkillName").GetComponent<UILabel>().text = vSkillTab.Name;
                m_RSkillObj.GetComponent<UISprite>().spriteName = vSkillTab.Icon;
            }
        }
        else if (vConPurTab.Type == 2)
        {
            m_RLItemObj.gameObject.SetActive(true);
            UIItemCtrl vItemCtrl = CheckAndAddComp<UIItemCtrl>(m_RLItemObj.gameObject);
            CItem vItem = new CItem();
            vItem.ItemId = vConPurTab.ImportantItemId;
            vItem.ItemCount = vConPurTab.ImportantItemNum;
            vItemCtrl.ChangeItem(vItem, m_BitNum);
            vItemCtrl.SetBtnOnClickNoneBtnAndNoneGetPath();
            vItemCtrl.transform.localPosition = new Vector3(vItemCtrl.transform.localPosition.x, vItemCtrl.transform.localPosition.y, -1000);
        }

        // Only DisplayType 1 loads a model, taken from the first FakeObjIDList entry; otherwise
        // the model view is not touched.
        if (vConPurTab.DisplayType == 1)
        {
            Tab_CharModel tabmodel = DataInstance<Tab_CharModel>.Instance.GetDataById(vConPurTab.FakeObjIDList[0]);
            if (tabmodel != null)
            {
                m_LModel.ShowUIModel(tabmodel.ResPath, tabmodel.Id);
            }
        }
    }

    private void UpdateEndTime()
    {
        // Time left until NewIapGiftEndTime, using the same millisecond-to-tick conversion as
        // Update.
        TimeSpan endTime = GameManager.gameManager.ServerCfg.NewIapGiftEndTime - new DateTime(ServerTimeHelper.CurServerTime * 10000);
        // Comparing the Seconds component means the string is rebuilt only when that second value
        // changes, not on every call.
        if (m_lastSecond != endTime.Seconds)
        {
            string showStr = string.Empty;
            // The text starts at the largest nonzero unit: 0 days 0 h 5 min 9 s gives minutes and
            // seconds only, while any nonzero day count includes all four units.
            if (endTime.Days != 0)
            {
                showStr = endTime.Days.ToString() + Utils.Day + endTime.Hours.ToString() + Utils.Hour
                    + endTime.Minutes.ToString() + Utils.Minute + endTime.Seconds.ToString() + Utils.Second;
            }
            else if (endTime.Hours != 0)
            {
                showStr = endTime.Hours.ToString() + Utils.Hour + endTime.Minutes.ToString() + Utils.Minute + endTime.Seconds.ToString() + Utils.Second;
            }
            else if (endTime.Minutes != 0)
            {
                showStr = endTime.Minutes.ToString() + Utils.Minute + endTime.Seconds.ToString() + Utils.Second;
            }
            else
            {
                showStr = endTime.Seconds.ToString() + Utils.Second;
            }
            m_RTimeLabel.text = StrDictionary.GetClientDictionaryString(3201004, showStr);
            m_lastSecond = endTime.Seconds;
        }
    }

    private void UpdateTextureAndBuyBtn()
    {
        if (vConPurTab == null)
            return;

        if (vRmbData == null)
            return;

        // When no product info comes back for the RMB row, the label falls back to the table price
        // divided by 100.0, so a Price of 600 shows 6.
        var info = Utils.GetProductInfoDataByRMBTab(vRmbData);
        m_BuyBtn.transform.Find("Label").GetComponent<UILabel>().text = info == null ? StrDictionary.GetClientDictionaryString(40002003, vRmbData.Price / 100.0) : info.GetAllShowInfo();

        GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)vRmbData.MDId);

        // "Nil" in the Texture column means no picture, and the texture is then left as it is.
        if (vConPurTab.Texture != null && !vConPurTab.Texture.Equals("Nil"))
        {
            // The path joins a fixed folder with the row's Texture name, and the image is loaded
            // into m_LTexture2 through ABManager's load queue.
            GameManager.gameManager.ABManager.AddLoadTask(new TexutrueLoadTask("UITexture/ConPurchase/" + vConPurTab.Texture, m_LTexture2));
        }
    }

    /// <summary>
    /// Returns whether the RMB row with this id can still be bought under its refresh rule; a
    /// missing row counts as not buyable, while RF_NON, Error and unknown types allow it.
    /// </summary>
    private bool CanBuyItemByRefresh(int vCurRMBID)
    {
        Tab_RMB iter = DataInstance<Tab_RMB>.Instance.GetDataById(vCurRMBID);
        bool vCanBuy = true;
        int vRMBCount = -1;

        if (iter == null)
            return false;

        switch (iter.RefreshType)
        {
            case (int)EGiftRefreshType.RF_DAY:
                if (iter.MDId >= 0)
                {
                    // The stored value keeps a count in its last two digits: for 123405 the count
                    // is 5, the value divided by 100 is 1234 and divided by 1000 is 123. The count
                    // is checked against LimitValue only when the refresh check on 123 returns
                    // 1234; otherwise the purchase is allowed.
                    vRMBCount = GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)iter.MDId);
                    int temp = TimeCheckHelp.CheckRefreshTime(vRMBCount / 1000, ERefreshType.Daily);
                    if (vRMBCount / 100 == temp)
                    {
                        if (vRMBCount % 100 >= iter.LimitValue)
                        {
                            vCanBuy = false;
                        }
                    }
                }
                else
                {
                    // Counted refresh types need a mission data id; without one the row is never
                    // buyable.
                    vCanBuy = false;
                }

                break;
            case (int)EGiftRefreshType.RF_WEEK:
                if (iter.MDId >= 0)
                {
                    // Same packed check as the daily case, using the weekly refresh rule.
                    vRMBCount = GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)iter.MDId);
                    int week = TimeCheckHelp.CheckRefreshTime(vRMBCount / 1000, ERefreshType.Weekly);
                    if (vRMBCount / 100 == week)
                    {
                        if (vRMBCount % 100 >= iter.LimitValue)
                        {
                            vCanBuy = false;
                        }
                    }
                }
                else
                {
                    vCanBuy = false;
                }

                break;
            case (int)EGiftRefreshType.RF_MONTH:
                if (iter.MDId >= 0)
                {
                    vRMBCount = GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)iter.MDId);
                    // Same packed check, using the monthly refresh rule.
                    int month = TimeCheckHelp.CheckRefreshTime(vRMBCount / 1000, ERefreshType.Month);

                    if (vRMBCount / 100 == month)
                    {
                        if (vRMBCount % 100 >= iter.LimitValue)
                        {
                            vCanBuy = false;
                        }
                    }
                }
                else
                {
                    vCanBuy = false;
                }
                break;
            // These two types have no reset: the whole stored value is the count, so a value of 3
            // with LimitValue 3 blocks the purchase.
            case (int)EGiftRefreshType.RF_ONCEINFINITY:
            case (int)EGiftRefreshType.RF_INFINITY:
                if (iter.MDId >= 0)
                {
                    vRMBCount = GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)iter.MDId);
                    if (vRMBCount >= iter.LimitValue)
                    {
                        vCanBuy = false;
                    }
                }
                else
                {
                    vCanBuy = false;
                }

                break;
            case (int)EGiftRefreshType.RF_NON:
                break;
            case (int)EGiftRefreshType.Error:
                break;
            default:
                break;
        }

        return vCanBuy;
    }

    private void BuyBtnOnClick()
    {
        PlayerData vPlayerData = GameManager.gameManager.PlayerDataPool;
        LoginData vLoginData = GameManager.gameManager.LoginInfo;
        // Nothing happens until InitRight has resolved an RMB row.
        if (vRmbData != null)
        {
            // Rows with a ShopId pass 1; others pass Price divided by 10 with integer division, so
            // 600 gives 60 and 605 also gives 60.
            int nNumber = vRmbData.ShopId > 0 ? 1 : vRmbData.Price / 10;
            // Passes the RMB row with the player's id, level, name, server and VIP level to
            // Utils.Pay, with the price from the row and the count from nNumber.
            Utils.Pay(vRmbData.Name, vRmbData.ID, 1, vRmbData.Price, vRmbData.Name, vPlayerData.Money.GetMoney_YuanBao(), ObjManager.Instance.MainPlayer.GUID.ToString(), vPlayerData.MainPlayerBaseAttr.Level, vPlayerData.MainPlayerBaseAttr.RoleName, vLoginData.AccData.m_nServerId.ToString(), vLoginData.AccData.m_strServerName, vPlayerData.VipLvl.ToString(), vRmbData.PlatformProductId, vRmbData.ShopId, nNumber.ToString());
        }
    }

    private void CloseBtnOnClick()
    {
        UIManager.CloseUI(876);
    }


}
