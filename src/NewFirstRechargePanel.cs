/*
 * Drives a three-tab recharge reward panel. Awake caches widgets from the attribute list, loads
 * the activity gift row for the current tab and builds the reward grid. Clicking a tab button
 * turns the button's name into m_CurID, reloads vTab and rebuilds the grid. Each rebuild ends by
 * refreshing the pay, get and claimed widgets and the per-tab red points. That refresh compares
 * total recharge with the row's Param, checks a claim bit in the row's mission data, and compares
 * days since first recharge with the tab index. GetTab must run before InitItemList, because
 * InitItemList reads only vTab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Games.LogicObj;
using Games.Item;
using Games.GlobeDefine;
using Games.Global;
using Shark;
using DataTable;

public class NewFirstRechargePanel : ComponentBase
{
        List<int> ItemList = new List<int>();
        UIGrid m_ItemGrid;
        GameObject m_Item;
        UISprite m_Sprite1;
        UISprite m_Sprite2;
        UILabel m_TipsLabel;
        UIButton m_PayBtn;
        UIButton m_GetBtn;
        GameObject m_HasGotObj;
        CombatShow m_Combat;
        GameObject m_GetRedPoint;
        List<UIButton> m_BtnList = new List<UIButton>();
        List<GameObject> m_BtnObjList = new List<GameObject>();
        UIButton m_Btn1;
        UIButton m_Btn2;
        UIButton m_Btn3;
        /// <summary>
        /// One red-point object per tab, filled from attribute entries 15 to 17; index i matches
        /// tab index i in SetThreeBtnRedPoint.
        /// </summary>
        GameObject[] m_BtnRedPoint = new GameObject[3];

        GameObject m_CardShowObj;
        UISprite m_CardShowSp;
        UIModel m_Model;
        /// <summary>
        /// Holding node created once and passed to NGUITools.HideChildren and GetChild on every
        /// grid rebuild.
        /// </summary>
        GameObject itemRoot01 = null;
        /// <summary>
        /// Display bit count looked up for item show type 19000 and handed to every
        /// UIItemCtrl.ChangeItem call.
        /// </summary>
        int m_BitNum;

        /// <summary>
        /// Row for the selected tab; GetTab replaces it only when a lookup succeeds, so a missing
        /// row keeps the previous tab's data.
        /// </summary>
        Tab_OperationActivityGift vTab;

        /// <summary>
        /// Zero-based tab index, set to the clicked button's numeric name minus one and added to
        /// NewFirstTabID to find the row.
        /// </summary>
        int m_CurID = 0;
        public override void Awake()
        {
            m_BitNum = Utils.GetBitNumOfItemShowTypeList(19000);
            if(null == itemRoot01)
                itemRoot01 = UIManager.CreateEmptyNode(this.gameObject);
            GetTab();
            InitInspec();
            InitItemList();
			// Registers the events here as well as in OnEnable, so handlers are in place even if
			// Awake runs after the component is already enabled; OnEnable drops any earlier
			// registration first, so each handler stays registered once.
			this.OnEnable();
			
        }
        public override void OnEnable()
        {
            this.OnDisable();
            CEventManager.Instance.RegisterEvent(EEventType.Event_NewFirstSwitchTab, UpdateBtnState);
            CEventManager.Instance.RegisterEvent<bool>(EEventType.Event_NewFirstRechargeUIModelUpdate, UpdateUIModel);
        }
        public override void OnDisable()
        {
            CEventManager.Instance.UnRegisterEvent(EEventType.Event_NewFirstSwitchTab, UpdateBtnState);
            CEventManager.Instance.UnRegisterEvent<bool>(EEventType.Event_NewFirstRechargeUIModelUpdate, UpdateUIModel);
        }
        /// <summary>
        /// Unregisters both handlers, so the event manager holds no delegates to this component
        /// after it is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            this.OnDisable();
        }
        /// <summary>
        /// Reads m_lstGameObj by fixed position: 0 grid, 1 item template, 2-3 sprites, 4 tips, 5
        /// pay, 6 get, 7 claimed mark, 8 model, 9-11 tab buttons, 12-14 tab label roots, 15-17 red
        /// points, 18 card showcase. m_BtnList and m_BtnObjList are index-aligned, which
        /// UpdateThreeBtnState depends on.
        /// </summary>
        void InitInspec()
        {
            AttributeList tList = GetAttrList();
            m_ItemGrid = tList.m_lstGameObj[0].GetComponent<UIGrid>();
            m_Item = tList.m_lstGameObj[1];
            m_Sprite1 = tList.m_lstGameObj[2].GetComponent<UISprite>();
            m_Sprite2 = tList.m_lstGameObj[3].GetComponent<UISprite>();
            m_TipsLabel = tList.m_lstGameObj[4].GetComponent<UILabel>();
            m_PayBtn = tList.m_lstGameObj[5].GetComponent<UIButton>();
            m_GetBtn = tList.m_lstGameObj[6].GetComponent<UIButton>();
            m_HasGotObj = tList.m_lstGameObj[7];
            m_Model = CheckAndAddComp<UIModel>(tList.m_lstGameObj[8]);
            m_Btn1 = NGUITools.GetAndAddComponent<UIButton>(tList.m_lstGameObj[9]);
            m_Btn2 = NGUITools.GetAndAddComponent<UIButton>(tList.m_lstGameObj[10]);
            m_Btn3 = NGUITools.GetAndAddComponent<UIButton>(tList.m_lstGameObj[11]);
            m_BtnList.Add(m_Btn1);
            m_BtnList.Add(m_Btn2);
            m_BtnList.Add(m_Btn3);
            m_BtnObjList.Clear();
            for (int i = 0; i < 3; ++i)
            {
                m_BtnObjList.Add(tList.m_lstGameObj[12+i]);
            }

            for(int i=0;i< m_BtnRedPoint.Length;++i)
            {
                m_BtnRedPoint[i] = tList.m_lstGameObj[15+i];
            }
            
            
            m_Combat = CheckAndAddComp<CombatShow>(this.transform.Find("Combat").gameObject);
            m_GetRedPoint = m_GetBtn.transform.Find("RedPoint").gameObject;

            m_CardShowObj = tList.m_lstGameObj[18];
            m_CardShowSp = tList.m_lstSprite[0];

            m_PayBtn.onClick.Add(new EventDelegate(BuyBtnOnclick));
            m_GetBtn.onClick.Add(new EventDelegate(GetBtnOnClick));
            UIEventListener.Get(m_Btn1.gameObject).onClick = BtnOnClick;
            UIEventListener.Get(m_Btn2.gameObject).onClick = BtnOnClick;
            UIEventListener.Get(m_Btn3.gameObject).onClick = BtnOnClick;   
        }

        /// <summary>
        /// Row ID is the base plus the tab index, e.g. base 1600 with m_CurID 2 gives row 1602.
        /// </summary>
        public void GetTab()
        {
            int ID = GameManager.gameManager.PlayerDataPool.NewFirstTabID + m_CurID;
            Tab_OperationActivityGift tab = DataInstance<Tab_OperationActivityGift>.Instance.GetDataById(ID);
            if(tab != null)
            {
                vTab = tab;
            }
        }
        void InitItemList()
        {
            if(vTab == null)
                return;
            string worldSprite = "";
            // The hundreds part of the row ID picks the world banner, e.g. 1702 / 100 = 17 gives
            // "NewFirstWorld2"; any other prefix keeps the initial value.
            int worldID = vTab.ID / 100;
            switch(worldID)
            {
                case 16:
                    {
                        worldSprite = "NewFirstWorld1";
                        break;
                    }
                case 17:
                    {
                        worldSprite = "NewFirstWorld2";
                        break;
                    }
                case 18:
                    {
                        worldSprite = "NewFirstWorld3";
                        break;
                    }
            }
            // Both showcases are hidden first, so only the one matching ShowType (-1 model, 1
            // card) appears; any other ShowType shows neither.
            m_Model.gameObject.SetActive(false);
            m_CardShowObj.SetActive(false);
            if (vTab.ShowType == -1)
            {
                m_Model.gameObject.SetActive(true);
                Tab_CharModel charModelTable = DataInstance<Tab_CharModel>.Instance.GetDataById(vTab.showModel);
				if(charModelTable != null)
				{
					m_Model.ShowUIModel(charModelTable.ResPath, charModelTable.Id);
				}
            }
            else if (vTab.ShowType == 1)
            {
                m_CardShowObj.gameObject.SetActive(true);

                Tab_ChapterCardBase tableData = DataInstance<Tab_ChapterCardBase>.Instance.GetDataById(vTab.showModel);
                if (tableData != null)
                {
                    UIManager.SetCardIcon(m_CardShowSp, tableData.CardIconName);
                }
            }

            // A Power of -1 skips the update, leaving whatever value the combat display last
            // showed.
            if (vTab.Power != -1)
            {
                m_Combat.SetCombat(vTab.Power);
            }
            m_Sprite2.spriteName = worldSprite;
            // Hides the previous tab's cells before new ones are fetched, so switching tabs leaves
            // no stale rewards in the grid.
            NGUITools.HideChildren(m_ItemGrid, itemRoot01);
            
            CItem tItem = new CItem();
            // The job reward is indexed by MenPai / 10 - 1, e.g. MenPai 20 reads index 1; MenPai
            // must be at least 10, and MenPai / 10 must not exceed the list's count.
            int ItemId = vTab.GiftJobIDList[GameManager.gameManager.PlayerDataPool.AttrData.MenPai/10-1];
            GameObject addGo = NGUITools.GetChild(m_ItemGrid.gameObject, itemRoot01, m_Item);
            UIItemCtrl ctrl = CheckAndAddComp<UIItemCtrl>(addGo);
            tItem.ItemId = ItemId;
            tItem.ItemCount = vTab.GiftJobNum;
            ctrl.ChangeItem(tItem, m_BitNum);
            ctrl.SetBtnOnClickNoneBtnAndNoneGetPath();
            addGo.transform.localPosition = new Vector3(0, 0, -1500);
            for (int i = 0; i < vTab.GiftIDList.Count; ++i)
            {
                // A -1 in either list marks an unused slot; GiftNumList is read at the same index,
                // so it must be at least as long as GiftIDList.
                if(vTab.GiftIDList[i]!=-1&&vTab.GiftNumList[i]!=-1)
                {
                    GameObject itemObj = NGUITools.GetChild(m_ItemGrid.gameObject, itemRoot01, m_Item);
                    UIItemCtrl curctrl = CheckAndAddComp<UIItemCtrl>(itemObj);
                    CItem curItem = new CItem();
                    curItem.ItemId = vTab.GiftIDList[i];
                    curItem.ItemCount = vTab.GiftNumList[i];
                    curctrl.ChangeItem(curItem, m_BitNum);
                    curctrl.SetBtnOnClickNoneBtnAndNoneGetPath();
                    itemObj.transform.localPosition = new Vector3(0, 0, -1500);
                }
            }
            m_ItemGrid.Reposition();
            // Refreshes the buttons against the newly loaded row, so they never describe the
            // previous tab.
            UpdateBtnState();
        }

        void UpdateBtnState()
        {
            if(vTab == null)
                return;
            // Claim bit position is the row's last two digits plus one, e.g. row 1602 checks bit
            // 3.
            int ID = vTab.ID % 100 + 1;
            m_PayBtn.gameObject.SetActive(false);
            m_GetBtn.gameObject.SetActive(false);
            m_HasGotObj.gameObject.SetActive(false);
            m_GetRedPoint.gameObject.SetActive(false);
            bool hasPay;
            bool hasGet;
            hasPay = (GameManager.gameManager.MissionManager.Missions.GetMissionDataById(EMissionDataId.EMD_TotalRMBRechargeMoney) >= vTab.Param)?true:false;
            // Because == binds tighter than &&, hasGet is true only when the claim bit is still
            // clear and the recharge threshold is met, meaning the reward is claimable.
            hasGet = (GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)vTab.MDId) & (1 << ID)) == 0 && hasPay ? true : false;
            // Branch order: unpaid shows pay; claimable and unlocked shows get with a red point;
            // locked shows get disabled; otherwise the claimed mark shows.
            m_GetBtn.isEnabled = CanGetTodayReward();
            if (!hasPay)
            {
                m_PayBtn.gameObject.SetActive(true);
            }
            else if (hasGet&&CanGetTodayReward())
            {
                m_GetBtn.gameObject.SetActive(true);
                m_GetRedPoint.gameObject.SetActive(true);
            }
            else if(!CanGetTodayReward())
            {
                m_GetBtn.gameObject.SetActive(true);
            }
            else
            {
                m_HasGotObj.gameObject.SetActive(true);
            }

            UpdateThreeBtnState();
            SetThreeBtnRedPoint();
        }

        //当前时间 - 购买时间
        bool CanGetTodayReward()
        {
            // Server time in milliseconds is converted to ticks, while FirstRechargeTime is used
            // directly as ticks. Whole calendar days are compared, so tab n unlocks n days after
            // the first recharge date, e.g. recharge on day D makes tab 2 claimable from D+2.
            var date0 = new DateTime(ServerTimeHelper.CurServerTime * TimeSpan.TicksPerMillisecond);
            var date1 = new DateTime(GameManager.gameManager.PlayerDataPool.FirstRechargeTime);

            // Amount days between two dates
            int amountDays = (date0.Date - date1.Date).Days;
            if (amountDays < m_CurID)
                return false;
            return true;
        }

        /// <summary>
        /// Highlights the button whose numeric name minus one equals m_CurID; a name that fails to
        /// parse stops the loop, leaving later buttons unchanged.
        /// </summary>
        void UpdateThreeBtnState()
        {
            int ID = -1;
            for(int i=0;i<m_BtnList.Count;++i)
            {
                if(!Int32.TryParse(m_BtnList[i].name, out ID))
                    return;
                if(m_CurID == ID - 1)
                {
                    m_BtnList[i].GetComponent<GrayUISprite>().spriteName = "FirstRechargeMidBtn2";
                }
                else
                {
                    m_BtnList[i].GetComponent<GrayUISprite>().spriteName = "FirstRechargeMidBtn";
                }
                
            }
            for(int i=0;i<m_BtnObjList.Count;++i)
            {
                // Parses names from m_BtnList rather than m_BtnObjList, relying on both lists
                // sharing indices. "label" shows on the selected tab, "label (1)" on the others,
                // and ?. skips a missing child.
                if(!Int32.TryParse(m_BtnList[i].name, out ID))
                    return;
                m_BtnObjList[i].transform.Find("label")?.gameObject.SetActive(m_CurID == ID-1);
                m_BtnObjList[i].transform.Find("label (1)")?.gameObject.SetActive(m_CurID != ID-1);
            }
            
        }

        /// <summary>
        /// Works out each tab's claim state from its own row (base plus i), independent of m_CurID.
        /// A red point shows when that tab is claimable and at least i days have passed since the
        /// first recharge.
        /// </summary>
        void SetThreeBtnRedPoint()
        {
            var date0 = new DateTime(ServerTimeHelper.CurServerTime * TimeSpan.TicksPerMillisecond);
            var date1 = new DateTime(GameManager.gameManager.PlayerDataPool.FirstRechargeTime);
            int amountDays = (date0.Date - date1.Date).Days;

            Tab_OperationActivityGift tab = null;
            for(int i=0;i<m_BtnRedPoint.Length;++i)
            {
                m_BtnRedPoint[i].gameObject.SetActive(false);
                tab = DataInstance<Tab_OperationActivityGift>.Instance.GetDataById(GameManager.gameManager.PlayerDataPool.NewFirstTabID + i);
                if(tab != null)
                {
                    int ID = tab.ID % 100 + 1;
                    bool hasPay;
                    bool hasGet;
                    hasPay = (GameManager.gameManager.MissionManager.Missions.GetMissionDataById(EMissionDataId.EMD_TotalRMBRechargeMoney) >= tab.Param)?true:false;
                    hasGet = (GameManager.gameManager.MissionManager.Missions.GetMissionDataById((EMissionDataId)tab.MDId) & (1 << ID)) == 0 && hasPay ? true : false;
                    m_BtnRedPoint[i].gameObject.SetActive(hasGet && !(amountDays < i));
                }
            }
        }

        /// <summary>
        /// Event handler that shows or hides the model object without checking ShowType, so it can
        /// reveal the model while a card row is selected.
        /// </summary>
        void UpdateUIModel(bool bShow)
        {
            if (m_Model != null)
            {
                m_Model.gameObject.SetActive(bShow);
            }
        }

        /// <summary>
        /// Queues cached entries for UIs 852 and 309, then opens 309; its callback fires
        /// Event_SwitchPanel with a null action.
        /// </summary>
        void BuyBtnOnclick()
        {
            UIManager.AddCacheUIInfoToUI(852, 2);
            UIManager.AddCacheUIInfoToUI(309, 1);
            UIManager.ShowUI(309, (bool bSync, object[] vParam) => 
            {
                CEventManager.Instance.FireEvent(EEventType.Event_SwitchPanel, (Action)null);
            });
        }

        /// <summary>
        /// Plays the click sound before the row check, so a row ID of -1 still plays it but sends
        /// nothing.
        /// </summary>
        void GetBtnOnClick()
        {
            GameManager.gameManager.SoundManager.PlaySoundEffect(22021);
            if(vTab.ID == -1)
            {
                return;
            }

            CG_RewardType reward = new CG_RewardType();
            reward.Type = 16;
            reward.nParam1 = vTab.ID;
            NetworkSystem.Instance.SendMessage(reward);
        }

        /// <summary>
        /// A button named "2" selects m_CurID 1; a non-numeric name is ignored, keeping the current
        /// tab.
        /// </summary>
        void BtnOnClick(GameObject go)
        {
            int ID = -1;
            if (!Int32.TryParse(go.name, out ID))
                return;
            
            m_CurID = ID-1;
            GetTab();
            InitItemList();
        }
}
