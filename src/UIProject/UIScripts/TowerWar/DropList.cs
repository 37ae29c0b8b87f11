/*
 * Popup listing item names. Show destroys the current list if there is one, then loads the prefab
 * with the item dictionary as its parameter. Ready takes that dictionary, registers itself as the
 * current list, sets up a click-to-exit collider and writes one name per line. A click destroys
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropList : MonoBehaviour
{
    public UILabel m_lbItems;
    static DropList m_hList = null;

    public static void Show(Dictionary<int, G_ItemBase> itemList, GameObject parent)
    {
        if (m_hList != null)
        {
            Destroy(m_hList.gameObject);
            m_hList = null;
        }
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/DropList", itemList, null);
    }

    void Ready(object param)
    {
        m_hList = this;
        name = "DropList";
        MasterWnd.InitCollider(gameObject, "ClickExit");
        string strText = string.Empty;
        foreach (KeyValuePair<int, G_ItemBase> kvp in (Dictionary<int, G_ItemBase>)param)
        {
            strText += UILabelEx.Get(Converter.Bytes2String(kvp.Value.szName)) + "\n";
        }
        // TrimEnd drops the final newline; an empty dictionary leaves the label empty.
        m_lbItems.text = strText.TrimEnd('\n');
    }

    void ClickExit()
    {
        Destroy(gameObject);
    }
}
