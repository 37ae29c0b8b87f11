using System.Collections.Generic;
using UnityEngine;

// a short message shown for its time, one after another
public class Toast : MonoBehaviour
{
    const string PREFAB = "DynamicPrefabs/UIToast/Toast";
    const int SHOW_FRAMES = 50;

    public UILabel m_lbText;

    static Queue<string[]> m_Queue = new Queue<string[]>();
    static Toast m_Current;
    int m_iFrames;

    public static void Show(string text, object arg = null, string prefab = PREFAB)
    {
        m_Queue.Enqueue(new string[] { text, prefab });
        if (m_Current == null)
            Dequeue();
    }

    // at once, before the queued ones
    public static void ShowForce(string text, object arg = null, string prefab = PREFAB)
    {
        Open(text, prefab);
    }

    // takes the current toast down and shows the next one
    public static void Dequeue()
    {
        if (m_Current != null)
            Destroy(m_Current.gameObject);
        m_Current = null;
        if (m_Queue.Count > 0)
        {
            string[] next = m_Queue.Dequeue();
            Open(next[0], next[1]);
        }
    }

    public static void Rewarded(int itemID, int num)
    {
        G_ItemBase item = new G_ItemBase();
        ScriptInfo.GetItemBase(itemID, ref item);
        Show(UILabelEx.Format("获得{0}x{1}", Converter.RealTrim(item.szName), num));
    }

    static void Open(string text, string prefab)
    {
        if (m_Current != null)
            Destroy(m_Current.gameObject);
        m_Current = null;
        AssetBundleLoader.AddChild(null, prefab ?? PREFAB, null, delegate(GameObject go)
        {
            m_Current = go.GetComponent<Toast>();
            m_Current.m_lbText.text = text;
        });
    }

    // taken down with its scene: the queued ones go too
    void OnDestroy()
    {
        if ((object)m_Current == this)
            m_Queue.Clear();
    }

    void Update()
    {
        if (++m_iFrames >= SHOW_FRAMES && m_Current == this)
            Dequeue();
    }
}
