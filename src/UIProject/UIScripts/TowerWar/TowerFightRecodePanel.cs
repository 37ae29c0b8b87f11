/*
 * Lists the player's tower fight records as label buttons. Ready positions the window and calls
 * InitEx, which trims surplus entries from m_btList or loads new LabelButton prefabs until there
 * is one per record. When the last load finishes, each button gets its record's text and
 * OnCheckRecode as its click target with the record as parameter. Its button is hidden for
 * occupy-success records, and SortChildren lays the buttons out. OnCheckRecode asks the network
 * layer to show that fight.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class TowerFightRecodePanel : MasterWnd2
{
    public GameObject m_grid;

    List<LabelButton> m_btList = new List<LabelButton>();


    public static void Create(GameObject parent)
    {
        Create("ElemTower/TowerFightRecodePanel", parent, USER_MENU_ID.ME_USER_EXCHANGE, EventBlocker.EventBlockType.Cancel);
    }
    void Ready(object param)
    {
        transform.localPosition = new Vector3(0, 0, -10);
        InitEx();
    }

    void InitEx()
    {
        List<CMD_G_ElementEvent> recodes = TowerAreaData.GetFightRecode();
        int diff;
        // A positive diff means buttons must be created; a negative one means the list is longer
        // than the records.
        diff = recodes.Count - m_btList.Count;
        if (diff < 0)
        {
            // Keeps only the first recodes.Count entries in the list.
            m_btList.RemoveRange(recodes.Count, -diff);
        }
        else
        {
            string strPath = "DynamicPrefabs/ElemTower/LabelButton";
            for (int i = 0; i < diff; ++i)
            {
                LabelButton.Create(m_grid, strPath,
                    delegate(GameObject go)
                    {
                        LabelButton lb = go.GetComponent<LabelButton>();
                        // Named in arrival order, so the first button to finish loading is "0".
                        go.name = (m_btList.Count).ToString();
                        m_btList.Add(lb);
                        // Loads can finish in any order. Only the callback that brings the count
                        // up to the number of records fills and sorts the buttons, so records are
                        // assigned by list position, not by creation order.
                        if (m_btList.Count >= recodes.Count)
                        {
                            List<Transform> tfList = new List<Transform>();
                            for (int j = 0; j < m_btList.Count; ++j)
                            {
                                m_btList[j].Init(MakeRecodeStr(recodes[j]), gameObject, "OnCheckRecode", recodes[j]);
                                // Occupy-success records get no clickable button.
                                m_btList[j].m_bt.SetActive(recodes[j].iEventType != (int)ENUM_TowerRecodeType.I_OCCUPY_SUC);
                                tfList.Add(m_btList[j].transform);
                            }
                            // Lays out all the buttons after each one has been initialised.
                            SortChildren.Sort(tfList, 100, 73, 10, 1, SortChildren.Side.Left, false);
                        }
                    });
            }
        }
    }



    string MakeRecodeStr(CMD_G_ElementEvent ee)
    {
        string str = string.Empty;

        string strOName = "[A55300]" + Converter.RealTrim(ee.cOName) + "[-]";

        G_TowerCheckPoint cp = new G_TowerCheckPoint();
        // iFoor is looked up as a checkpoint ID, and a failed lookup returns an empty line.
        if (ScriptInfo.G_GetTowerCheckPoint(ee.iFoor, ref cp) == 0)
        {
            Debug.LogError("error cpid = " + ee.iFoor);
            return str;
        }

        // An event type without a case gives an empty string.
        switch ((ENUM_TowerRecodeType)ee.iEventType)
        {
            case ENUM_TowerRecodeType.I_OCCUPY_O_SUC:
                str += UILabelEx.Format("[633100]您打败了[-][A55300]{0}[-]抢夺[2dcf22]成功[-][633100]。", strOName);
                break;
            case ENUM_TowerRecodeType.I_OCCUPY_O_FAIL:
                str += UILabelEx.Get("[633100]您提高战力后再去打吧，太水了。");
                break;
            case ENUM_TowerRecodeType.O_OCCUPY_I_SUC:
                str += strOName + UILabelEx.Get("[633100] 打败了你，还抢了你的东西，可怜。(") + UILabelEx.Get(Converter.RealTrim(cp.cName)) + ")";
                break;
            case ENUM_TowerRecodeType.O_OCCUPY_I_FAIL:
                str += UILabelEx.Format("[633100]您[-][2dcf22]成功[-][633100]阻击了{0}[633100]的抢夺。", strOName);
                break;
            case ENUM_TowerRecodeType.I_OCCUPY_SUC:
                str += UILabelEx.Format("[633100]您[-][2dcf22]成功[-][633100]占领了[633100]{0}。", UILabelEx.Get(Converter.RealTrim(cp.cName)));
                break;
        }

        return str;
    }

    void OnCheckRecode(CMD_G_ElementEvent ee)
    {
        // PrepareBatter is called with the checkpoint before the record is requested by its fight
        // ID.
        TowerNetMsg.PrepareBatter(ee.iFoor);
        TowerNetMsg.SendTowerLookRecode(ee.iFightingID);
    }
}
