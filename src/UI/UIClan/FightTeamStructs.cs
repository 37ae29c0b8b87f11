public static class FightTeamStructs
{
    /// <summary>
    /// Returns 1 when the row is found and 0 otherwise.
    /// </summary>
    public static int G_GetFightTeamBless(int blessId, ref G_FightTeamBless row)
    {
        return ScriptInfo.Find(blessId, ref row) ? 1 : 0;
    }

    // the highest grade the science may reach at this clan grade: none below iTeamGrade, never above iMaxGrade
    public static int GetBlessUpperGradeByFTGrade(int blessId, int ftGrade)
    {
        G_FightTeamBless row = new G_FightTeamBless();
        if (!ScriptInfo.Find(blessId, ref row) || ftGrade < row.iTeamGrade || ftGrade < 1)
            return 0;
        // Clan grades past the table reuse its last entry. With 10 entries, grade 12 reads
        // iUpperGrade[9].
        int limit = row.iUpperGrade[System.Math.Min(ftGrade, row.iUpperGrade.Length) - 1];
        return System.Math.Min(limit, row.iMaxGrade);
    }
}
