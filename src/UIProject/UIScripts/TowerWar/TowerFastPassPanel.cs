/*
 * Shows up to three players who passed a checkpoint and lets the user view their fights. Create
 * looks up the checkpoint and its fight examples and shows a toast when there are none; otherwise
 * it loads the panel through TowerBasePanel and passes the examples to Init. Each example's iTime
 * chooses which of the three name buttons it fills, and a click maps the button back to its
 * 1-based position for LookFightApply.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class TowerFastPassPanel : TowerBasePanel
{
    public UILabel[] m_lbName = new UILabel[3];
    public GameObject[] m_btName = new GameObject[3];

    private int m_iCPID;
    public static void Create(int iCPID, GameObject parent)
    {
        TowerCheckpointData cpData = TowerAreaData.GetCheckpointByID(iCPID);
        if (cpData == null)
        {
            Debug.LogError("error id = " + iCPID);
            return;
        }

        List<CMD_G_TowerFightExample> tfe = cpData.GetFightExp();

        if (tfe.Count <= 0)
        {
            Toast.Show("暂时没有人通过此关！");
            return;
        }

        Create("DynamicPrefabs/ElemTower/TowerFastPassPanel", parent,
            delegate(GameObject go)
            {
                TowerFastPassPanel tfp = go.GetComponent<TowerFastPassPanel>();
                tfp.Init(iCPID, tfe);
            });
    }

    void Init(int iCPID, List<CMD_G_TowerFightExample> tfe)
    {
        m_iCPID = iCPID;
        foreach (CMD_G_TowerFightExample data in tfe)
        {
            // iTime is a 1-based position that must lie within the list size. The first entry out
            // of range stops filling the remaining entries.
            if (data.iTime <= 0 || data.iTime > tfe.Count)
            {
                Debug.LogError("error time = " + data.iTime);
                break;
            }

            m_lbName[data.iTime - 1].text = Converter.RealTrim(data.cNickName);

            GlobalMethod.RegistObjectMessage(m_btName[data.iTime - 1], gameObject, "ClickName", UIButtonMessage.Trigger.OnClick);
        }

        // Buttons past the number of examples are hidden, so two examples hide only the third
        // button.
        for (int i = tfe.Count; i < 3; ++i)
        {
            m_btName[i].SetActive(false);
        }
    }

    void ClickName(GameObject param)
    {
        // Finds the clicked button's index. The position sent is the index plus one, so the first
        // button sends 1.
        int i = 0;
        foreach (GameObject item in m_btName)
        {
            if (item == param)
                break;
            ++i;
        }

        TowerAreaData.LookFightApply(m_iCPID, i + 1);
    }
}
