/*
 * Client-side state for one tower checkpoint: values copied from its G_TowerCheckPoint record,
 * eight slot entries and a list of fight examples. The SetInfo overloads update slots from network
 * messages, either all eight at once, a single slot, or one slot marked as taken by the local
 * player. Open and passed tests compare against the progress IDs in TowerAreaData.
 */
using System.Collections.Generic;

public class TowerCheckpointData
{
    public int iCPID;
    public int iAreaID;
    public int iFloor;
    public bool bBoss;
    public int iTime;
    public int iTreasureID;

    G_TowerCheckPoint m_checkPoint;
    ElemTowerSlotInfo[] m_slotList = new ElemTowerSlotInfo[8];
    List<CMD_G_TowerFightExample> m_fightExp = new List<CMD_G_TowerFightExample>();

    public TowerCheckpointData(G_TowerCheckPoint cp)
    {
        m_checkPoint = cp;
        iCPID = cp.iCPID;
        iAreaID = cp.iAreaID;
        iFloor = cp.iFloor;
        bBoss = cp.iBoss != 0;
    }

    public G_TowerCheckPoint GetCheckPoint()
    {
        return m_checkPoint;
    }

    public bool IsPass()
    {
        // A positive iTime counts as passed; zero or less means not yet.
        return iTime > 0;
    }

    public bool IsOpen()
    {
        // With iMyMaxCPID 12 and iMyNextCPID 13, IDs up to 13 are open and 14 is not.
        return iCPID <= TowerAreaData.iMyMaxCPID || iCPID == TowerAreaData.iMyNextCPID;
    }

    public List<CMD_G_TowerFightExample> GetFightExp()
    {
        return m_fightExp;
    }

    public void AddFightExp(CMD_G_TowerFightExample example)
    {
        // Examples with the same iTime are replaced, so a repeat keeps one copy, moved to the end.
        m_fightExp.RemoveAll(e => e.iTime == example.iTime);
        m_fightExp.Add(example);
    }

    public bool GetPersonReward(ref G_AttributesReward ar)
    {
        return ScriptInfo.G_GetAttributesReward(m_checkPoint.iPersonReward, ref ar) != 0;
    }

    public ElemTowerSlotInfo GetSlotInfo(int iSlot)
    {
        return m_slotList[iSlot];
    }

    public void SetInfo(CMD_G_ElementTowerInfo info)
    {
        // Copies the first eight entries; a shorter slotInfo makes Array.Copy throw.
        System.Array.Copy(info.slotInfo, m_slotList, m_slotList.Length);
    }

    public void SetInfo(CMD_G_ElementFloor floor)
    {
        m_slotList[floor.iSlotID] = floor.slotInfo;
    }

    public void SetInfo(CMD_G_ElementFloorOccupySuc suc)
    {
        // Fills in the local player's ID and name and resets iHelpNum; other slot fields keep
        // their values.
        m_slotList[suc.iSlot].userInfo.dwUser = PlayerInfo.m_dwGameID;
        m_slotList[suc.iSlot].userInfo.cNickName = TownMain.GetMasterInfo().cNickName;
        m_slotList[suc.iSlot].iHelpNum = 0;
    }

    public int FindMySlot()
    {
        for (int i = 0; i < m_slotList.Length; ++i)
        {
            if (IsMySlot(i))
            {
                return i;
            }
        }
        return -1;
    }

    public bool IsMySlot(int iSlot)
    {
        if (iSlot < 0 || iSlot >= m_slotList.Length)
        {
            return false;
        }
        uint dwUser = m_slotList[iSlot].userInfo.dwUser;
        // An empty slot holds user 0, so it never counts as mine even when the local ID is 0.
        return dwUser != 0 && dwUser == PlayerInfo.m_dwGameID;
    }
}
