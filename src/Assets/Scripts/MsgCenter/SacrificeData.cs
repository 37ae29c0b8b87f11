/*
 * Two static lists of worship status and count updates; Destroy empties both but keeps the same
 * list objects.
 */
using System.Collections.Generic;

public static class SacrificeData
{
    public static List<CMD_G_WorshipStatusUpdate> m_SacrificeData = new List<CMD_G_WorshipStatusUpdate>();
    public static List<CMD_G_WorshipCountUpdate> m_DiamondData = new List<CMD_G_WorshipCountUpdate>();

    public static void Destroy()
    {
        m_SacrificeData.Clear();
        m_DiamondData.Clear();
    }
}
