/// <summary>
/// Tower helpers: paging checkpoint IDs within an area in groups of five, stepping to the next
/// checkpoint by looking it up in ScriptInfo, and adding one reward attribute to battle stats.
/// </summary>
public static class TowerMethod
{
    public const int PAGE_CP_NUM = 5;

    public static void GetPageLowHighCPID(ref G_TowerArea ta, int iCPID, ref int iLowCPID, ref int iHighCPID, ref int iCurCPID)
    {
        // An ID outside the area falls back to the area's first page.
        if (iCPID < ta.iStartCPID || iCPID > ta.iEndCPID)
        {
            iCPID = ta.iStartCPID;
        }
        // With start 101, end 112 and ID 108, low is 101 + 7/5*5 = 106 and high min(110, 112) =
        // 110; ID 112 gives 111 to 112.
        iLowCPID = ta.iStartCPID + (iCPID - ta.iStartCPID) / PAGE_CP_NUM * PAGE_CP_NUM;
        iHighCPID = System.Math.Min(iLowCPID + PAGE_CP_NUM - 1, ta.iEndCPID);
        iCurCPID = iCPID;
    }

    // the checkpoint after iCPID (the first one for 0); the last one has none after it and gives itself
    public static int GetNextCPID(int iCPID)
    {
        G_TowerCheckPoint cp = new G_TowerCheckPoint();
        if (iCPID == 0)
        {
            G_TowerArea ta = new G_TowerArea();
            // Area 1 must exist; otherwise 0 is returned.
            return ScriptInfo.G_GetTowerArea(1, ref ta) != 0 ? ta.iStartCPID : 0;
        }
        return ScriptInfo.G_GetTowerCheckPoint(iCPID + 1, ref cp) != 0 ? iCPID + 1 : iCPID;
    }

    public static void AddAttribute(int iType, int iValue, ref CMD_G_BattleStatusData bs, ref float fHP)
    {
        // Rate types take percent: value 15 adds 0.15; types outside 1 to 15 change nothing.
        float fRate = iValue / 100.0f;
        switch (iType)
        {
            case 1: fHP += fRate; break;
            case 2: bs.iMaxHP += iValue; break;
            case 3: bs.iMaxMP += iValue; break;
            case 4: bs.iStrenth += iValue; break;
            case 5: bs.iAgility += iValue; break;
            case 6: bs.iIntellent += iValue; break;
            case 7: bs.iSpirit += iValue; break;
            case 8: bs.iAttack += iValue; break;
            case 9: bs.iDefence += iValue; break;
            case 10: bs.fHitRate += fRate; break;
            case 11: bs.fDodgeRate += fRate; break;
            case 12: bs.fCritRate += fRate; break;
            case 13: bs.fResilient += fRate; break;
            case 14: bs.fDmgIncPercent += fRate; break;
            case 15: bs.fDmgDecPercent += fRate; break;
        }
    }
}
