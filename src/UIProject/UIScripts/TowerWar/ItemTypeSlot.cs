/*
 * Builds one icon slot per item type from a set of goods groups. The static Create resolves each
 * group to its goods, looks up each item and buckets the items by iTID. Each bucket loads a prefab
 * asynchronously, and Ready passes the type and the list to Init, which fills an ID-keyed
 * dictionary and sets the type icon. Once every slot has loaded, the callback receives the full
 * slot list. Clicking a slot shows its items in DropList under the parent set by the static Init,
 * or under the slot itself when none is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemTypeSlot : Slot<TypeItem, ItemGroupID>
{
    public UISprite m_spIcon;

    Dictionary<int, G_ItemBase> m_itemList = new Dictionary<int, G_ItemBase>();
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Parent for the drop list, shared by all slots and set through the static Init(GameObject).
    /// </summary>
    static GameObject m_parent = null;

    struct Param
    {
        public int iItemType;
        public List<object> itemList;
    }

    public static void Create(int[] iItemGroupID, GameObject parent, CallBackFun fun)
    {
        // gg and item are reused for every lookup and filled by ref.
        G_GoodsGroup gg = new G_GoodsGroup();
        Dictionary<int, object> typeList = new Dictionary<int, object>();
        G_ItemBase item = new G_ItemBase();
        foreach (int iGroupID in iItemGroupID)
        {
            // A group ID of 0 is skipped as an empty entry.
            if (iGroupID == 0)
            {
                continue;
            }

            if (ScriptInfo.GetGoodsGroup(iGroupID, ref gg) == 0)
            {
                Debug.LogError("error goods group id = " + iGroupID);
                continue;
            }

            foreach (int iItemID in gg.iGoodsID)
            {
                // The first 0 ends the group's item list, and entries after it are not read.
                if (iItemID == 0)
                {
                    break;
                }

                if (!ScriptInfo.GetItemBase(iItemID, ref item))
                {
                    Debug.LogError("error item id = " + iItemID);
                    continue;
                }

                object o;
                List<object> list;
                // An item joins its type's bucket only when ContentItem finds no entry with the
                // same iID.
                if (typeList.TryGetValue(item.iTID, out o))
                {
                    list = (List<object>)o;
                    if (!ContentItem(list, item.iID))
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    list = new List<object>();
                    list.Add(item);
                    typeList.Add(item.iTID, list);
                }
            }
        }

        List<ItemTypeSlot> slotList = new List<ItemTypeSlot>();
        foreach (KeyValuePair<int, object> kvp in typeList)
            Create(kvp.Key, (List<object>)kvp.Value, parent,
            delegate(GameObject go)
            {
                slotList.Add(go.GetComponent<ItemTypeSlot>());
                // Loads finish in any order, so the callback fires when the count reaches the
                // number of types. With no types, no load starts and fun is never called.
                if (slotList.Count >= typeList.Count && fun != null)
                    fun(slotList);
            });
    }

    void Ready(object param)
    {
        Param p = (Param)param;
        Init(p.iItemType, p.itemList);
    }


    static void Create(int iItemType, List<object> itemList, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param p = new Param();
        p.iItemType = iItemType;
        p.itemList = itemList;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/ItemTypeSlot", p, onFinish);
    }

    /// <summary>
    /// Linear scan that returns true when an entry with the given ID exists.
    /// </summary>
    static bool ContentItem(List<object> list, int iID)
    {
        int i = 0;
        for (; i < list.Count; ++i)
        {
            if (((G_ItemBase)list[i]).iID == iID)
            {
                break;
            }
        }
        return i < list.Count;
    }

    public static void Init(GameObject parent)
    {
        m_parent = parent;
    }



    void Init(int iItemType, List<object> itemList)
    {
        // Cleared first so that a re-init replaces the items. Dictionary.Add throws on a duplicate
        // iID, which ContentItem keeps out of each bucket.
        m_itemList.Clear();

        foreach (G_ItemBase item in itemList)
        {
            m_itemList.Add(item.iID, item);
        }
        m_spIcon.spriteName = DropType.GetTypeIcon(iItemType);
    }

    protected override void OnClick()
    {
        base.OnClick();
        DropList.Show(m_itemList, m_parent == null ? gameObject : m_parent);
    }


}
