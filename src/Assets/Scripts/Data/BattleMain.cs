/// <summary>
/// Static hand-off state for a battle. The Set methods store the fight, monster and master packets
/// and the decoded reward, and SetTowerParam also switches the battle type to Tower.
/// IsBattleDataFull succeeds only when both the fight packet and a reward are present. It then
/// clears those two, so a second call returns false until both are set again. Monster and master
/// data, the tower fields and m_Reward itself are kept.
/// </summary>
public class BattleMain
{
    public enum BattleType
    {
        Duplicate,
        Replay,
        Tower,
    }

    public static bool m_bScenarioPassed;
    public static int m_StarMax;
    public static int m_iSceneBg;
    public static BattleType m_BattleType;
    public static CMD_Net_Mes m_FightData;
    public static CMD_Net_Mes m_MonsterData;
    public static CMD_Net_Mes m_MasterData;
    public static CMD_G_FightingReward m_Reward;
    public static bool m_bHasReward;
    public static int m_iTowerArea;
    public static bool m_bNotFirstPass;

    public static void SetFightData(CMD_Net_Mes nm)
    {
        m_FightData = nm;
    }

    public static void SetMonsterData(CMD_Net_Mes nm)
    {
        m_MonsterData = nm;
    }

    public static void SetMasterData(CMD_Net_Mes nm)
    {
        m_MasterData = nm;
    }

    public static void SetResultData(CMD_Net_Mes nm)
    {
        SetResultData(Converter.Bytes2Struct<CMD_G_FightingReward>(nm.byteData));
    }

    public static void SetResultData(CMD_G_FightingReward reward)
    {
        m_Reward = reward;
        m_bHasReward = true;
    }

    public static void SetTowerParam(int iAreaID, bool bNotFirstPass)
    {
        m_iTowerArea = iAreaID;
        m_bNotFirstPass = bNotFirstPass;
        m_BattleType = BattleType.Tower;
    }

    // the fight and its result are both here; the battle takes them
    public static bool IsBattleDataFull()
    {
        if (m_FightData == null || !m_bHasReward)
            return false;
        m_FightData = null;
        m_bHasReward = false;
        return true;
    }
}
