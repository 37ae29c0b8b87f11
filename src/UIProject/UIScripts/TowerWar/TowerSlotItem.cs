/*
 * One slot row of a tower checkpoint, loaded from a prefab. Create passes a Param holding the
 * checkpoint and slot index to AssetBundleLoader; Ready wires the two buttons and calls Init,
 * which hides the row when the checkpoint has no such slot and otherwise shows the holder's name
 * and one of three actions. ClickOp chooses the action again from current data: give up your own
 * slot, bless a friend's, or occupy.
 */
using UnityEngine;

public class TowerSlotItem : MonoBehaviour
{
    public UILabel m_lbName;
    public GameObject m_btOp;
    public UILabel m_lbOp;
    public GameObject m_btAward;

    TowerCheckpointData m_cpData;
    int m_iSlot;

    struct Param
    {
        public TowerCheckpointData cpData;
        public int iSlot;
    }

    public static void Create(GameObject parent, TowerCheckpointData cpData, int iSlot, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param p;
        p.cpData = cpData;
        p.iSlot = iSlot;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/TowerSlotItem", p, onFinish);
    }

    void Ready(object param)
    {
        Param p = (Param)param;
        GlobalMethod.RegistObjectMessage(m_btOp, gameObject, "ClickOp", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btAward, gameObject, "ClickAward", UIButtonMessage.Trigger.OnClick);
        Init(p.cpData, p.iSlot);
    }

    public void Init(TowerCheckpointData cpData, int iSlot)
    {
        m_cpData = cpData;
        m_iSlot = iSlot;
        // Rows alternate between the names slot0 and slot1 by slot parity.
        name = "slot" + (iSlot % 2);
        int[] slotTable = cpData.GetCheckPoint().iSlot;
        // A slot exists only when its index is inside the table and its entry is not -1.
        bool bHas = iSlot < slotTable.Length && slotTable[iSlot] != -1;
        gameObject.SetActive(bHas);
        if (!bHas)
        {
            return;
        }
        ElemTowerUserInfo user = cpData.GetSlotInfo(iSlot).userInfo;
        // User ID 0 marks a free slot.
        m_lbName.text = user.dwUser == 0 ? UILabelEx.Get("空闲") : Converter.RealTrim(user.cNickName);
        bool bMine = cpData.IsMySlot(iSlot);
        m_btAward.SetActive(bMine);
        if (bMine)
        {
            m_lbOp.text = UILabelEx.Get("放弃");
        }
        else if (IsBless(user.dwUser))
        {
            m_lbOp.text = UILabelEx.Get("祝福");
        }
        else
        {
            m_lbOp.text = UILabelEx.Get("占领");
        }
    }

    bool IsBless(uint dwUser)
    {
        // Bless is offered only for a slot held by a friend whom this player has not helped yet.
        return dwUser != 0 && SocialData.IsFriend(dwUser) && !TowerAreaData.IsHelpedFriend(dwUser);
    }

    void ClickOp()
    {
        // The action is worked out again at click time, so it follows data changed since Init.
        uint dwUser = m_cpData.GetSlotInfo(m_iSlot).userInfo.dwUser;
        if (m_cpData.IsMySlot(m_iSlot))
        {
            TowerNetMsg.SendGiveupSlot(m_cpData.iAreaID, m_cpData.iCPID, m_iSlot);
        }
        else if (IsBless(dwUser))
        {
            TowerNetMsg.SendHelpSlot(m_cpData.iAreaID, m_cpData.iCPID, dwUser, m_iSlot);
        }
        else
        {
            TowerMainPanel.m_bNeedLoadBatter = dwUser != 0;
            TowerNetMsg.SendOccupySlot(m_cpData.iAreaID, m_cpData.iCPID, m_iSlot, 0);
        }
    }

    void ClickAward()
    {
        TowerNetMsg.SendSlotAwardApply(m_cpData.iCPID, m_iSlot);
    }
}
