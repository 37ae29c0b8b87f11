using UnityEngine;

// a window under a parent, with its menu id and an event blocker behind it
public class MasterWnd2 : MonoBehaviour
{
    public USER_MENU_ID m_MenuID;

    protected static void Create(string path, GameObject parent, USER_MENU_ID menu, EventBlocker.EventBlockType block)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + path, null, delegate(GameObject go)
        {
            MasterWnd2 wnd = go.GetComponent<MasterWnd2>();
            if (wnd != null)
                wnd.m_MenuID = menu;
            EventBlocker.Create(go, block);
        });
    }
}
