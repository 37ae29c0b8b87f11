/*
 * Panel for opening or giving up pending tower treasures one at a time, always the first in
 * TowerAreaData's treasure list. A single instance is held statically: InitList creates it only
 * when treasures exist and none is open, and otherwise refreshes the open one; UpdateDis closes
 * the panel once the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerUseTreasurePanel : TowerBasePanel
{
    public UILabel m_lbName;
    public GameObject m_btOpen;
    public GameObject m_btGiveup;

    static TowerUseTreasurePanel m_hPanel = null;
    TowerCheckpointData m_cpData;

    public static void InitList(GameObject parent)
    {
        if (TowerAreaData.GetTreasureList().Count <= 0)
        {
            return;
        }
        // An open panel is reused, so repeated calls never stack a second one.
        if (m_hPanel != null)
        {
            m_hPanel.UpdateDis();
            return;
        }
        Create("DynamicPrefabs/ElemTower/TowerUseTreasurePanel", parent,
            delegate(GameObject go)
            {
                m_hPanel = go.GetComponent<TowerUseTreasurePanel>();
                GlobalMethod.RegistObjectMessage(m_hPanel.m_btOpen, go, "ClickOpen", UIButtonMessage.Trigger.OnClick);
                GlobalMethod.RegistObjectMessage(m_hPanel.m_btGiveup, go, "ClickGiveup", UIButtonMessage.Trigger.OnClick);
                m_hPanel.UpdateDis();
            });
    }

    public static void Close()
    {
        if (m_hPanel != null)
        {
            // Clearing the static reference lets the next InitList create a fresh panel.
            Destroy(m_hPanel.gameObject);
            m_hPanel = null;
        }
    }

    public static void UpdateList()
    {
        if (m_hPanel != null)
        {
            m_hPanel.UpdateDis();
        }
    }

    void UpdateDis()
    {
        List<TowerCheckpointData> list = TowerAreaData.GetTreasureList();
        if (list.Count <= 0)
        {
            Close();
            return;
        }
        // Both buttons act on this first treasure until the list changes.
        m_cpData = list[0];
        m_lbName.text = UILabelEx.Format("{0}的宝箱", UILabelEx.Get(Converter.RealTrim(m_cpData.GetCheckPoint().cName)));
    }

    void ClickOpen()
    {
        TowerNetMsg.SendUseTreasure(m_cpData.iCPID, m_cpData.iTreasureID, 1);
    }

    void ClickGiveup()
    {
        TowerNetMsg.SendTreasureGiveup(m_cpData.iCPID, m_cpData.iTreasureID);
    }
}
