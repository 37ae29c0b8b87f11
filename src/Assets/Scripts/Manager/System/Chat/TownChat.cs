using System.Collections.Generic;

/// <summary>
/// Keeps the last MAX_LINE chat lines for the town view; adding a fourth drops the oldest.
/// </summary>
public static class TownChat
{
    public const int MAX_LINE = 3;
    public static List<string> m_listChat = new List<string>();

    public static void UpdateTownChat(string strLine)
    {
        m_listChat.Add(strLine);
        if (m_listChat.Count > MAX_LINE)
            m_listChat.RemoveAt(0);
    }
}
