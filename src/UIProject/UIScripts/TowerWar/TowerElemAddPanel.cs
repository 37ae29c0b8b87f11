/*
 * Lists the permanent stat bonuses for the player's highest passed checkpoint. Create shows a
 * toast and stops when no checkpoint is recorded; otherwise it loads the panel through
 * TowerBasePanel and calls Init with that ID. Init reads the checkpoint name, collects the
 * battle-status and HP bonuses, and spreads each non-zero bonus over two labels in turn.
 */
using System;
using UnityEngine;

public class TowerElemAddPanel : TowerBasePanel
{
    const int MAX_LABLE_NUM = 2;

    public UILabel m_lbMaxFloor;
    public GameObject m_objDrag;
    /// <summary>
    /// Sized to MAX_LABLE_NUM; the inspector must supply that many labels, because Init writes to
    /// each one.
    /// </summary>
    public UILabel[] m_lbElemAdd = new UILabel[MAX_LABLE_NUM];

    public static void Create(GameObject parent)
    {
        // An ID of 0 or less means no checkpoint has been passed, so no panel is created.
        if (TowerAreaData.iMyMaxCPID <= 0)
        {
            Toast.Show("你目前还没有元素加持！");
            return;
        }
        Create("DynamicPrefabs/ElemTower/TowerElemAddPanel", parent,
            delegate(GameObject go)
        {
            TowerElemAddPanel tep = go.GetComponent<TowerElemAddPanel>();
            tep.Init(TowerAreaData.iMyMaxCPID);
        });
    }

    void Init(int iCPID)
    {
        G_TowerCheckPoint cp = new G_TowerCheckPoint();
        ScriptInfo.G_GetTowerCheckPoint(iCPID, ref cp);

        m_lbMaxFloor.text = "[ff8b00]" + UILabelEx.Format("已通关至{0}层\\n共获得永久属性加成：[-]", UILabelEx.Get(Converter.RealTrim(cp.cName)));

        CMD_G_BattleStatusData bs = new CMD_G_BattleStatusData();
        float fHP = 0.0f;
        // Fills bs and fHP by ref with the bonuses for iCPID.
        TowerAreaData.AddBatterData(iCPID, ref bs, ref fHP);

        string[] strContent = new string[MAX_LABLE_NUM];
        for (int i = 0; i < MAX_LABLE_NUM; ++i)
        {
            strContent[i] = string.Empty;
        }
        // Index of the next label to append to. Each bonus shown advances it and the modulo wraps
        // it, so bonuses alternate between the two labels: the first, third and fifth go to label
        // 0, and the second and fourth go to label 1.
        int iEmpty = 0;
        // A float bonus at or below 0.01 counts as none, while an integer bonus must be above 0.
        float fLow = 0.01f;
        if (fHP > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            // fHP is a fraction shown as a percent, while iMaxHP below is a flat amount shown
            // under the same name.
            strContent[iEmpty] += SetTip("生命", fHP);
            ++iEmpty;
        }
        if (bs.iMaxHP > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("生命", bs.iMaxHP);
            ++iEmpty;
        }
        if (bs.iMaxMP > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("法力", bs.iMaxMP);
            ++iEmpty;
        }
        if (bs.iStrenth > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("力量", bs.iStrenth);
            ++iEmpty;
        }
        if (bs.iAgility > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("敏捷", bs.iAgility);
            ++iEmpty;
        }
        if (bs.iIntellent > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("智力", bs.iIntellent);
            ++iEmpty;
        }
        if (bs.iSpirit > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("精神", bs.iSpirit);
            ++iEmpty;
        }
        if (bs.fHitRate > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("命中", bs.fHitRate);
            ++iEmpty;
        }
        if (bs.fDodgeRate > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("闪避", bs.fDodgeRate);
            ++iEmpty;
        }
        if (bs.fCritRate > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("暴击", bs.fCritRate);
            ++iEmpty;
        }
        if (bs.fResilient > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("韧性", bs.fResilient);
            ++iEmpty;
        }
        if (bs.fDmgIncPercent > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("伤害", bs.fDmgIncPercent);
            ++iEmpty;
        }
        if (bs.fDmgDecPercent > fLow)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("免伤", bs.fDmgDecPercent);
            ++iEmpty;
        }
        if (bs.iAttack > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("攻击", bs.iAttack);
            ++iEmpty;
        }
        if (bs.iDefence > 0)
        {
            iEmpty = iEmpty % MAX_LABLE_NUM;
            strContent[iEmpty] += SetTip("防御", bs.iDefence);
            ++iEmpty;
        }


        for (int i = 0; i < MAX_LABLE_NUM; ++i)
        {
            m_lbElemAdd[i].text = strContent[i];
        }

        // Gives the drag area a collider sized to its widgets so that it receives input.
        NGUITools.AddWidgetCollider(m_objDrag);
    }

    string SetTip(string strName, float fNum)
    {
        // Fractions are shown as percents, so 0.25 gives "+25%". Each tip ends with two line
        // breaks and closes its colour tag.
        return UILabelEx.Get(strName) + " [2dcf22]+" + fNum * 100 + "%\n\n[-]";
    }

    string SetTip(string strName, int iNum)
    {
        return UILabelEx.Get(strName) + " [2dcf22]+" + iNum + "\n\n[-]";
    }
    /// <summary>
    /// Closes the panel by destroying its object.
    /// </summary>
    void ClickExit()
    {
        Destroy(gameObject);
    }
}
