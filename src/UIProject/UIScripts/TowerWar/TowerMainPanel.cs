/*
 * Main tower screen: area buttons, a page of up to five checkpoint items, and a detail section for
 * the selected checkpoint with action buttons and its drop list. The open panel is kept in a
 * static field so the static methods can reach it; they return early when it is null or destroyed,
 * which Unity's == null covers. Navigation runs PublicGoToCP, SetTower, SelectCP, ShowCP: the
 * server is told which area and ID range is shown, the page items are refilled, then the detail
 * section is redrawn. UpdateDis redraws buttons, items and details after data changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TowerMainPanel : MasterWnd
{
    public GameObject m_objAreaList;
    public GameObject m_objCPList;
    public GameObject m_objDrop;
    public UILabel m_lbCPName;
    public GameObject m_btPass;
    public GameObject m_btRaids;
    public GameObject m_btFastPass;
    public GameObject m_btElemAdd;
    public GameObject m_btRecode;
    public GameObject m_objNewRecode;
    public GameObject m_btTreasure;

    /// <summary>
    /// TowerSlotItem sets this true when occupying a slot someone else holds and false for a free
    /// one.
    /// </summary>
    public static bool m_bNeedLoadBatter = false;
    /// <summary>
    /// Drives the new-record marker; ClickRecode clears it.
    /// </summary>
    public static bool m_bHasNewRecode = false;

    static TowerMainPanel m_hPanel = null;
    List<TowerButton> m_btList = new List<TowerButton>();
    /// <summary>
    /// Parallel arrays: item i shows m_itemCP[i], which is null past the area's last checkpoint.
    /// </summary>
    CheckpointItem[] m_cpItems = new CheckpointItem[TowerMethod.PAGE_CP_NUM];
    TowerCheckpointData[] m_itemCP = new TowerCheckpointData[TowerMethod.PAGE_CP_NUM];
    List<GameObject> m_dropList = new List<GameObject>();
    TowerCheckpointData m_cpData;
    /// <summary>
    /// Checkpoint whose drop list is currently built, so redrawing the same checkpoint keeps it.
    /// </summary>
    TowerCheckpointData m_dropCP;

    public static void Create()
    {
        MasterWnd.Create("ElemTower/TowerMainPanel");
    }

    protected override IEnumerator InitDisplay()
    {
        m_hPanel = this;
        // Each click sends the named method to this object, which is how the private Click methods
        // below get called.
        GlobalMethod.RegistObjectMessage(m_btPass, gameObject, "ClickPass", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btRaids, gameObject, "ClickRaids", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btFastPass, gameObject, "ClickFastPass", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btElemAdd, gameObject, "ClickElemAdd", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btRecode, gameObject, "ClickRecode", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btTreasure, gameObject, "ClickTreasure", UIButtonMessage.Trigger.OnClick);
        ItemTypeSlot.Init(gameObject);
        // Both are static, so selection left from an earlier panel is cleared before new buttons
        // and items appear.
        TowerButton.oldBt = null;
        CheckpointItem.oldItem = null;
        for (int i = 0; i < m_cpItems.Length; ++i)
        {
            // Copies the loop variable: a for loop shares one i, so callbacks capturing it would
            // all see its value after the loop.
            int k = i;
            // Items arrive through this callback, so an m_cpItems entry stays null until its
            // callback runs.
            CheckpointItem.Create(null, i, m_objCPList,
                delegate(GameObject go)
                {
                    m_cpItems[k] = go.GetComponent<CheckpointItem>();
                    m_cpItems[k].BeSelected(false);
                });
        }
        TowerAreaData curArea = null;
        G_TowerArea ta = new G_TowerArea();
        foreach (TowerAreaData area in TowerAreaData.GetAreaList())
        {
            TowerButton.Create(area, m_objAreaList, go => m_btList.Add(go.GetComponent<TowerButton>()));
            area.GetTowerArea(ref ta);
            // curArea ends as the last area in list order whose grade the player meets and whose
            // iCPID checkpoint is passed; with none, nothing is selected at first.
            if (TownMain.GetMasterInfo().iGrade >= ta.iGrade && TowerAreaData.IsCheckpointPass(ta.iCPID))
            {
                curArea = area;
            }
        }
        if (curArea != null)
        {
            PublicGoToCP(curArea.GetSuitabelCp());
        }
        UpdateTreasure();
        // The treasure panel opens here only when CheckNewPass returns false.
        if (!TowerFirstPassPanel.CheckNewPass(gameObject))
        {
            TowerUseTreasurePanel.InitList(gameObject);
        }
        yield break;
    }

    public override void OnButtonExit(GameObject go)
    {
        if (TowerButton.oldBt != null)
        {
            // Tells the server the player leaves the selected area before the window closes.
            TowerNetMsg.SendOutArea(TowerButton.oldBt.areaData.iAreaID);
        }
        base.OnButtonExit(go);
    }

    public static void SetTower(TowerAreaData area, TowerCheckpointData cp, int n)
    {
        if (m_hPanel == null || cp == null)
        {
            return;
        }
        G_TowerArea ta = new G_TowerArea();
        area.GetTowerArea(ref ta);
        int iLow = 0, iHigh = 0, iCur = 0;
        TowerMethod.GetPageLowHighCPID(ref ta, cp.iCPID, ref iLow, ref iHigh, ref iCur);
        TowerCheckpointData[] cpList = m_hPanel.m_itemCP;
        for (int i = 0; i < cpList.Length; ++i)
        {
            // Slots past the area's end get null, so a short last page shows fewer items.
            cpList[i] = iLow + i <= iHigh ? TowerAreaData.GetCheckpointByID(iLow + i) : null;
            m_hPanel.m_cpItems[i].Init(cpList[i]);
            // Compared by reference, so cp is highlighted only when it is the same object
            // GetCheckpointByID returns.
            if (cpList[i] == cp)
            {
                if (CheckpointItem.oldItem != null)
                {
                    CheckpointItem.oldItem.BeSelected(false);
                }
                m_hPanel.m_cpItems[i].BeSelected(true);
            }
        }
        SelectCP(cp);
    }

    public static void PublicGoToCP(TowerCheckpointData cp)
    {
        if (m_hPanel == null || cp == null)
        {
            return;
        }
        G_TowerArea ta = new G_TowerArea();
        ScriptInfo.G_GetTowerArea(cp.iAreaID, ref ta);
        int iLow = 0, iHigh = 0, iCur = 0;
        TowerMethod.GetPageLowHighCPID(ref ta, cp.iCPID, ref iLow, ref iHigh, ref iCur);
        // Sends the page's low and high IDs, e.g. 106 and 110 for checkpoint 108 in an area
        // starting at 101.
        TowerNetMsg.SendEnterArea(cp.iAreaID, iLow, iHigh);
        foreach (TowerButton bt in m_hPanel.m_btList)
        {
            bt.BeSelect(bt.areaData.iAreaID == cp.iAreaID);
        }
        // The area comes from TowerButton.oldBt, not from cp.iAreaID.
        SetTower(TowerButton.oldBt.areaData, cp, 0);
    }

    public static void SelectCP(TowerCheckpointData cp)
    {
        if (m_hPanel == null)
        {
            return;
        }
        m_hPanel.m_cpData = cp;
        m_hPanel.ShowCP();
    }

    void ShowCP()
    {
        m_lbCPName.text = UILabelEx.Get(Converter.RealTrim(m_cpData.GetCheckPoint().cName));
        // Pass shows only on the next checkpoint while unpassed; raids show whenever current
        // progress is below the highest raid-able ID, whichever checkpoint is displayed.
        m_btPass.SetActive(m_cpData.iCPID == TowerAreaData.iMyNextCPID && !m_cpData.IsPass());
        m_btRaids.SetActive(TowerAreaData.iMyCurCPID < TowerAreaData.GetCanRaidsCPID());
        m_objNewRecode.SetActive(m_bHasNewRecode);
        // Same checkpoint as last time: drops are already built, so they are not rebuilt.
        if (m_dropCP == m_cpData)
        {
            return;
        }
        m_dropCP = m_cpData;
        // Old drop objects are destroyed here and the new ones are recorded when their load
        // finishes.
        foreach (GameObject go in m_dropList)
        {
            Destroy(go);
        }
        m_dropList.Clear();
        ItemTypeSlot.Create(m_cpData.GetCheckPoint().iGoodsGroup, m_objDrop,
            delegate(object o)
            {
                foreach (ItemTypeSlot slot in (List<ItemTypeSlot>)o)
                {
                    m_dropList.Add(slot.gameObject);
                }
            });
    }

    public static void UpdateDis()
    {
        UpdateDis(null);
    }

    public static void UpdateDis(TowerCheckpointData cp)
    {
        if (m_hPanel == null)
        {
            return;
        }
        foreach (TowerButton bt in m_hPanel.m_btList)
        {
            bt.UpdateDis();
        }
        for (int i = 0; i < m_hPanel.m_itemCP.Length; ++i)
        {
            // A null cp redraws every filled page item; otherwise only the item holding that same
            // object.
            if (m_hPanel.m_itemCP[i] != null && (cp == null || cp == m_hPanel.m_itemCP[i]))
            {
                m_hPanel.m_cpItems[i].Init(m_hPanel.m_itemCP[i]);
            }
        }
        if (m_hPanel.m_cpData != null)
        {
            m_hPanel.ShowCP();
        }
        UpdateTreasure();
    }

    public static void UpdateTreasure()
    {
        if (m_hPanel == null)
        {
            return;
        }
        // The treasure button shows only while at least one treasure is pending.
        m_hPanel.m_btTreasure.SetActive(TowerAreaData.GetTreasureList().Count > 0);
        TowerUseTreasurePanel.UpdateList();
    }

    public static void InitAddtion(G_AttributesReward ar, UILabel[] labels)
    {
        for (int i = 0; i < labels.Length; ++i)
        {
            // Types past the reward's array, and zero or negative types, leave the label empty.
            int iType = i < ar.iType.Length ? ar.iType[i] : 0;
            if (iType <= 0)
            {
                labels[i].text = string.Empty;
                continue;
            }
            // Type 1 and types from 10 up are rates and get a percent sign, as
            // TowerMethod.AddAttribute scales those by one hundredth: type 10 with value 5 shows
            // +5%, type 2 with value 50 shows +50.
            bool bRate = iType == 1 || iType >= 10;
            labels[i].text = UILabelEx.Get(TowerDefineEx.m_strAttrName[iType]) + " [2dcf22]+" + ar.iValue[i] + (bRate ? "%" : "") + "[-]";
        }
    }

    public static void ShowReward(CMD_G_TowerSlotAward award)
    {
        if (m_hPanel == null)
        {
            return;
        }
        // The toast is shown only while the panel is open.
        Toast.Show(UILabelEx.Format("领取占领奖励：{0}", TowerDefineEx.GetRewardText(award.gAward)), null, "DynamicPrefabs/UIToast/Toast");
    }

    void ClickPass()
    {
        TowerNetMsg.SendPassCheckpoint(TowerAreaData.iMyNextCPID);
    }

    void ClickRaids()
    {
        // Sweeps from the checkpoint after current progress up to the highest raid-able ID.
        TowerNetMsg.SendRaidsCheckpoint(TowerMethod.GetNextCPID(TowerAreaData.iMyCurCPID), TowerAreaData.GetCanRaidsCPID());
    }

    void ClickFastPass()
    {
        TowerFastPassPanel.Create(m_cpData.iCPID, gameObject);
    }

    void ClickElemAdd()
    {
        TowerElemAddPanel.Create(gameObject);
    }

    void ClickRecode()
    {
        // The marker is cleared before the record list opens, so it stays off until the flag is
        // set again.
        m_bHasNewRecode = false;
        m_objNewRecode.SetActive(false);
        TowerAreaData.ReadTowerMSG();
        TowerFightRecodePanel.Create(gameObject);
    }

    void ClickTreasure()
    {
        TowerUseTreasurePanel.InitList(gameObject);
    }
}
