/// <summary>
/// Holds the player's master data as a struct copy. SetMasterInfo swaps it in and, when bTips is
/// set, passes the old and new values to ChatMessage.UserTipsReward. SetDataByType and
/// GetDataByType map a type number to gold, diamond, potential or grade xp. EXPERIENCE maps to
/// iGradeXp, not iExperience. Any other type changes nothing and reads as 0. Both take the struct
/// by ref, so the caller's own copy is the one written.
/// </summary>
public class TownMain
{
    public static CMD_G_MasterData MasterInfo;

    public static CMD_G_MasterData GetMasterInfo()
    {
        return MasterInfo;
    }

    public static void SetMasterInfo(CMD_G_MasterData md, bool bTips = false)
    {
        CMD_G_MasterData old = MasterInfo;
        MasterInfo = md;
        if (bTips)
            ChatMessage.UserTipsReward(old, md);
    }

    // reward packets carry the new totals
    public static void SetDataByType(int type, int num, ref CMD_G_MasterData md)
    {
        switch ((ENUM_Master_DataType)type)
        {
            case ENUM_Master_DataType.EMDI_GOLD: md.iGold = num; break;
            case ENUM_Master_DataType.EMDI_DIAMOND: md.iDiamond = num; break;
            case ENUM_Master_DataType.EMDI_POTENTIAL: md.iPotential = num; break;
            case ENUM_Master_DataType.EMDI_EXPERIENCE: md.iGradeXp = num; break;
        }
    }

    public static int GetDataByType(ref CMD_G_MasterData md, int type)
    {
        switch ((ENUM_Master_DataType)type)
        {
            case ENUM_Master_DataType.EMDI_GOLD: return md.iGold;
            case ENUM_Master_DataType.EMDI_DIAMOND: return md.iDiamond;
            case ENUM_Master_DataType.EMDI_POTENTIAL: return md.iPotential;
            case ENUM_Master_DataType.EMDI_EXPERIENCE: return md.iGradeXp;
        }
        return 0;
    }
}
