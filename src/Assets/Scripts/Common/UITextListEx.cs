using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

// a scrolling list of text lines; link markup <keyword><Type,ID>text<-> shows as its text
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
