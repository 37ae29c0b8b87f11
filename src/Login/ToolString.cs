/*
 * Text helpers for player names and input: a sensitive-word list read once from a config file, a
 * random Chinese name generator, character checks and a byte count. CheckName takes the word list
 * as a parameter, so callers choose which list to test against.
 */
using System;
using System.IO;
using System.Text;

public static class ToolString
{
    /// <summary>
    /// Set by the static initialiser. A missing file gives an empty list, and CheckName then
    /// accepts every name.
    /// </summary>
    public static string strSensitiveCharacter = LoadWordList();

    static readonly string[] m_strFamilyName = { "赵", "钱", "孙", "李", "周", "吴", "郑", "王", "欧阳", "司马", "诸葛", "慕容" };
    static readonly string[] m_strGivenName = { "天", "云", "风", "龙", "飞", "雪", "明", "月", "星", "辰", "海", "峰" };

    static string LoadWordList()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "SensitiveWords.txt");
        return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : string.Empty;
    }

    public static string RandChineseName()
    {
        string name = m_strFamilyName[UnityEngine.Random.Range(0, m_strFamilyName.Length)];
        // The int upper bound of Random.Range is exclusive, so one to four given-name characters
        // follow the surname. For example, the surname 欧阳 plus three characters gives a
        // five-character name.
        int count = UnityEngine.Random.Range(1, 5);
        for (int i = 0; i < count; i++)
            name += m_strGivenName[UnityEngine.Random.Range(0, m_strGivenName.Length)];
        return name;
    }

    static bool IsChinese(char c)
    {
        // CJK Unified Ideographs range, U+4E00 to U+9FA5.
        return c >= 0x4E00 && c <= 0x9FA5;
    }

    public static bool IsOnlyChineseLettersAndNums(string str)
    {
        foreach (char c in str)
        {
            if (!IsChinese(c) && !char.IsLetterOrDigit(c))
                return false;
        }
        return true;
    }

    public static bool CheckName(string strWordList, ref string strName)
    {
        // Words are separated by newlines or tabs, and a trailing \r is trimmed so that CRLF files
        // match. The name fails as soon as it contains any word from the list.
        foreach (string word in strWordList.Split(new char[] { '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string strWord = word.TrimEnd('\r');
            if (strWord.Length > 0 && strName.Contains(strWord))
                return false;
        }
        return true;
    }

    public static bool IsVisibleText(string str)
    {
        foreach (char c in str)
        {
            // Rejects whitespace, control and format characters and four more specific code
            // points. An empty string passes because the loop never runs.
            if (char.IsWhiteSpace(c) || char.IsControl(c) || char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.Format
                || c == '\u115F' || c == '\u1160' || c == '\u3164' || c == '\uFFA0')
                return false;
        }
        return true;
    }

    public static int CalcStringCount(string str)
    {
        return ChatInput.GetBytesOfString(str);
    }
}
