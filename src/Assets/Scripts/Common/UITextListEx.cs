using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

// a scrolling list of text lines; link markup <keyword><Type,ID>text<-> shows as its text, and a link with a number ID
// is a child "Type,ID" that sends OnClickKeyword to the window holding the list when touched
public class UITextListEx : MonoBehaviour
{
    const int MAX_ENTRIES = 50;

    public UILabel textLabel;

    List<string> m_Lines = new List<string>();

    public void Add(string text)
    {
        Add(text, true);
    }

    public void Add(string text, bool updateVisible)
    {
        m_Lines.Add(Regex.Replace(text ?? string.Empty, "<keyword><[^>]*>|<->", string.Empty));
        foreach (Match link in Regex.Matches(text ?? string.Empty, "<keyword><([^,>]+,\\d+)>"))
        {
            if (transform.Find(link.Groups[1].Value) != null)
                continue;
            GameObject go = NGUITools.AddChild(gameObject);
            go.name = link.Groups[1].Value;
            MasterWnd wnd = NGUITools.FindInParents<MasterWnd>(gameObject);
            GlobalMethod.RegistObjectMessage(go, wnd != null ? wnd.gameObject : null, "OnClickKeyword");
        }
        if (m_Lines.Count > MAX_ENTRIES)
            m_Lines.RemoveAt(0);
        if (updateVisible)
            UpdateVisibleText();
    }

    public void Clear()
    {
        m_Lines.Clear();
        UpdateVisibleText();
    }

    public void UpdateVisibleText()
    {
        if (textLabel == null)
            textLabel = GetComponentInChildren<UILabel>();
        if (textLabel != null)
            textLabel.text = string.Join("\n", m_Lines.ToArray());
    }
}
