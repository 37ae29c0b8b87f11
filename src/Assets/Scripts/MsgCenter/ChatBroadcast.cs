/*
 * Turns escaped \n into newlines, then replaces each link markup with its text.
 */
using System.Text.RegularExpressions;

public static class ChatBroadcast
{
    public static string ParseTxt(string strTxt)
    {
        return Regex.Replace(UILabelEx.Get(strTxt), "<keyword><[^>]*>(.*?)<->", "$1");
    }
}
