/*
 * Client-side cache of tower areas and checkpoints, held in static tables alongside the player's
 * progress IDs. Check rebuilds everything from the script tables whenever TowerNetMsg.Instance
 * differs from the recorded owner or no area is loaded, so most readers call it first. Server data
 * enters through SetTowerData, which stamps times and treasures onto checkpoints and recomputes
 * the current and next checkpoint; FreshTowerData clears times. Messages, fight records, helped
 * friends and the slot award are kept alongside and emptied on every rebuild.
 */
using System.Collections.Generic;

public class TowerAreaData
{
    /// <summary>
    /// Key into the area script table; Check numbers areas from 1.
    /// </summary>
    public int iAreaID;

    /// <summary>
    /// Highest checkpoint ever recorded with a positive time; it only grows in SetTowerData and
    /// resets only in Check.
    /// </summary>
    public static int iMyMaxCPID = 0;
    /// <summary>
    /// Highest checkpoint whose IsPass holds, recomputed by UpdateProgress.
    /// </summary>
    public static int iMyCurCPID = 0;
    public static int iMyNextCPID = 0;

    /// <summary>
    /// TowerNetMsg instance the tables were built for; a different instance triggers a rebuild.
    /// </summary>
    static object m_owner = null;
    static Dictionary<int, TowerAreaData> m_areaList = new Dictionary<int, TowerAreaData>();
    static Dictionary<int, TowerCheckpointData> m_cpList = new Dictionary<int, TowerCheckpointData>();
    static CMD_G_TowerSlotAward m_slotAward;
    static List<CMD_G_TowerMSG> m_msgList = new List<CMD_G_TowerMSG>();
    static List<CMD_G_ElementEvent> m_recodeList = new List<CMD_G_ElementEvent>();
    static List<uint> m_helpedList = new List<uint>();

    public void GetTowerArea(ref G_TowerArea ta)
    {
        ScriptInfo.G_GetTowerArea(iAreaID, ref ta);
    }

    /// <summary>
    /// Picks the checkpoint to show for this area: the next checkpoint if it lies here, otherwise
    /// the area's last checkpoint once it is passed, otherwise its first. For area 2 spanning
    /// 11–20, a next ID of 12 returns 12; a next ID of 25 with max 20 returns 20.
    /// </summary>
    public TowerCheckpointData GetSuitabelCp()
    {
        G_TowerArea ta = new G_TowerArea();
        GetTowerArea(ref ta);
        TowerCheckpointData cp = GetCheckpointByID(iMyNextCPID);
        if (cp != null && cp.iAreaID == iAreaID)
        {
            return cp;
        }
        if (IsCheckpointPass(ta.iEndCPID))
        {
            return GetCheckpointByID(ta.iEndCPID);
        }
        return GetCheckpointByID(ta.iStartCPID);
    }

    // the tower data belong to the game session whose TowerNetMsg is alive
    static void Check()
    {
        // The rebuild is skipped only when the owner matches and areas exist, so an empty area
        // list forces another load attempt.
        if (object.ReferenceEquals(m_owner, TowerNetMsg.Instance) && m_areaList.Count > 0)
        {
            return;
        }
        m_owner = TowerNetMsg.Instance;
        m_areaList.Clear();
        m_cpList.Clear();
        iMyMaxCPID = iMyCurCPID = iMyNextCPID = 0;
        m_slotAward = new CMD_G_TowerSlotAward();
        m_msgList.Clear();
        m_recodeList.Clear();
        m_helpedList.Clear();

        G_TowerArea ta = new G_TowerArea();
        G_TowerCheckPoint g_cp = new G_TowerCheckPoint();
        // Areas are read from ID 1 upward until the first ID the table lacks, so a gap in
        // numbering ends the scan.
        for (int i = 1; ScriptInfo.G_GetTowerArea(i, ref ta) != 0; ++i)
        {
            TowerAreaData area = new TowerAreaData();
            area.iAreaID = i;
            m_areaList.Add(i, area);
            // Every checkpoint ID in the inclusive range that the table knows is added;
            // Dictionary.Add throws if two areas list the same ID.
            for (int j = ta.iStartCPID; j <= ta.iEndCPID; ++j)
            {
                if (ScriptInfo.G_GetTowerCheckPoint(j, ref g_cp) != 0)
                {
                    m_cpList.Add(j, new TowerCheckpointData(g_cp));
                }
            }
        }
        // Starting point: the checkpoint that TowerMethod.GetNextCPID gives after 0.
        iMyNextCPID = TowerMethod.GetNextCPID(0);
    }

    public static List<TowerAreaData> GetAreaList()
    {
        Check();
        return new List<TowerAreaData>(m_areaList.Values);
    }

    public static TowerCheckpointData GetCheckpointByID(int iCPID)
    {
        Check();
        TowerCheckpointData cp;
        m_cpList.TryGetValue(iCPID, out cp);
        return cp;
    }

    public static bool IsCheckpointPass(int iCPID)
    {
        Check();
        return iCPID <= iMyMaxCPID;
    }

    /// <summary>
    /// Checks the area row before sending. An unknown area, a master grade below the row's grade,
    /// or an unpassed prerequisite iCPID each return false, the last two with a toast. Returns true
    /// once the enter request is sent.
    /// </summary>
    public static bool EnterApply(int iAreaID, int iLowCPID, int iHighCPID)
    {
        G_TowerArea ta = new G_TowerArea();
        if (ScriptInfo.G_GetTowerArea(iAreaID, ref ta) == 0)
        {
            return false;
        }
        if (TownMain.GetMasterInfo().iGrade < ta.iGrade)
        {
            Toast.Show(UILabelEx.Format("领主等级达到{0}级开启", ta.iGrade), null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        if (!IsCheckpointPass(ta.iCPID))
        {
            Toast.Show(UILabelEx.Get("请先通关前一区域"), null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        TowerNetMsg.SendEnterArea(iAreaID, iLowCPID, iHighCPID);
        return true;
    }

    /// <summary>
    /// For every checkpoint with ID at or below iCPID, chosen by ID alone, adds each
    /// personal-reward attribute slot to the battle status and HP.
    /// </summary>
    public static void AddBatterData(int iCPID, ref CMD_G_BattleStatusData bs, ref float fHP)
    {
        Check();
        G_AttributesReward ar = new G_AttributesReward();
        foreach (TowerCheckpointData cp in m_cpList.Values)
        {
            if (cp.iCPID <= iCPID && cp.GetPersonReward(ref ar))
            {
                for (int j = 0; j < ar.iType.Length; ++j)
                {
                    TowerMethod.AddAttribute(ar.iType[j], ar.iValue[j], ref bs, ref fHP);
                }
            }
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers see later additions and can modify it.
    /// </summary>
    public static List<CMD_G_ElementEvent> GetFightRecode()
    {
        Check();
        return m_recodeList;
    }

    public static void AddFightRecode(CMD_G_ElementEvent ee)
    {
        Check();
        m_recodeList.Add(ee);
    }

    /// <summary>
    /// Prepares battle data for the checkpoint before sending the look-fight request.
    /// </summary>
    public static void LookFightApply(int iCPID, int iTime)
    {
        TowerNetMsg.PrepareBatter(iCPID);
        TowerNetMsg.SendTowerLookFight(iCPID, iTime);
    }

    // my slot is kept in its checkpoint's slots (TowerCheckpointData.FindMySlot)
    public static void GetSlot(TowerCheckpointData cp, int iSlot)
    {
    }

    public static void LoseSlot()
    {
    }

    public static void SetTowerData(CMD_G_TowerData[] list)
    {
        foreach (CMD_G_TowerData td in list)
        {
            SetTowerData(td);
        }
    }

    /// <summary>
    /// Ignores checkpoints unknown to the table. A positive time can raise iMyMaxCPID: with max 5,
    /// record 7 at time 30 makes it 7, while time 0 never lowers it. Progress is recomputed after
    /// every record.
    /// </summary>
    public static void SetTowerData(CMD_G_TowerData td)
    {
        TowerCheckpointData cp = GetCheckpointByID(td.iCPID);
        if (cp == null)
        {
            return;
        }
        cp.iTime = td.iTime;
        cp.iTreasureID = td.iTreasureID;
        if (td.iTime > 0 && td.iCPID > iMyMaxCPID)
        {
            iMyMaxCPID = td.iCPID;
        }
        UpdateProgress();
    }

    static void UpdateProgress()
    {
        // Scans all checkpoints, so the result holds even when passes arrive out of order; it
        // stays 0 when none is passed.
        iMyCurCPID = 0;
        foreach (TowerCheckpointData cp in m_cpList.Values)
        {
            if (cp.IsPass() && cp.iCPID > iMyCurCPID)
            {
                iMyCurCPID = cp.iCPID;
            }
        }
        iMyNextCPID = TowerMethod.GetNextCPID(iMyCurCPID);
    }

    /// <summary>
    /// Zeroes every checkpoint's time and the helped list, leaves iMyMaxCPID and treasures
    /// untouched, then recomputes progress.
    /// </summary>
    public static void FreshTowerData()
    {
        Check();
        foreach (TowerCheckpointData cp in m_cpList.Values)
        {
            cp.iTime = 0;
        }
        m_helpedList.Clear();
        UpdateProgress();
    }

    /// <summary>
    /// Raids are bounded by the highest checkpoint ever passed, not by the current one.
    /// </summary>
    public static int GetCanRaidsCPID()
    {
        Check();
        return iMyMaxCPID;
    }

    /// <summary>
    /// Clears the treasure on the matching checkpoint and counts the treasures left; with treasures
    /// on 3 and 8, deleting 3 returns 1.
    /// </summary>
    public static int DelTreasure(int iCPID, int iTreasureID)
    {
        Check();
        int iLeft = 0;
        foreach (TowerCheckpointData cp in m_cpList.Values)
        {
            if (cp.iCPID == iCPID)
            {
                cp.iTreasureID = 0;
            }
            if (cp.iTreasureID != 0)
            {
                ++iLeft;
            }
        }
        return iLeft;
    }

    public static List<TowerCheckpointData> GetTreasureList()
    {
        Check();
        List<TowerCheckpointData> list = new List<TowerCheckpointData>();
        foreach (TowerCheckpointData cp in m_cpList.Values)
        {
            if (cp.iTreasureID != 0)
            {
                list.Add(cp);
            }
        }
        return list;
    }

    public static void SetSlotAward(CMD_G_TowerSlotAward award)
    {
        Check();
        m_slotAward = award;
    }

    public static CMD_G_TowerSlotAward GetSlotAward()
    {
        Check();
        return m_slotAward;
    }

    /// <summary>
    /// Resets to an empty award without calling Check.
    /// </summary>
    public static void ClearSlotAward()
    {
        m_slotAward = new CMD_G_TowerSlotAward();
    }

    public static void SetTowerMSG(CMD_G_TowerMSG msg)
    {
        Check();
        m_msgList.Add(msg);
    }

    // the player read the messages: the server is told which
    public static void ReadTowerMSG()
    {
        Check();
        if (m_msgList.Count > 0)
        {
            // Sends times and types as two parallel arrays of equal length, then empties the
            // queue; an empty queue sends nothing.
            TowerNetMsg.SendTowerMsgRead(m_msgList.ConvertAll(m => m.iTime).ToArray(), m_msgList.ConvertAll(m => m.iType).ToArray());
            m_msgList.Clear();
        }
    }

    public static void SetFightInfo(CMD_G_TowerFightExample example)
    {
        // Fight examples for unknown checkpoints are dropped.
        TowerCheckpointData cp = GetCheckpointByID(example.iCPID);
        if (cp != null)
        {
            cp.AddFightExp(example);
        }
    }

    public static void AddHelpedFriend(uint dwFriendID)
    {
        Check();
        // Keeps each friend ID at most once.
        if (!m_helpedList.Contains(dwFriendID))
        {
            m_helpedList.Add(dwFriendID);
        }
    }

    public static bool IsHelpedFriend(uint dwFriendID)
    {
        Check();
        return m_helpedList.Contains(dwFriendID);
    }
}
