/*
 * Keeps pending notices in one list, ordered by descending priority.
 */
using System.Collections.Generic;

public static class NoticeShow
{
    public class Notice
    {
        public string strTxt;
        public int iPriority;
        public int iMode;
        public int iInsertTime;
    }

    public static List<Notice> m_listNotice = new List<Notice>();

    public static void SetNoticeEx(string strTxt, int iPriority, int iMode, int iInsertTime)
    {
        Notice notice = new Notice { strTxt = strTxt, iPriority = iPriority, iMode = iMode, iInsertTime = iInsertTime };
        int i = 0;
        // Steps past every notice of equal or higher priority, so ties keep arrival order:
        // priorities 5, 3, 3 plus a new 3 inserts it at index 3.
        while (i < m_listNotice.Count && m_listNotice[i].iPriority >= iPriority)
            i++;
        m_listNotice.Insert(i, notice);
    }
}
