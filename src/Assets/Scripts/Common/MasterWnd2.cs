using UnityEngine;

// a window under a parent, with an event blocker behind it
public class MasterWnd2 : MonoBehaviour
{
    protected static void Create(string path, GameObject parent, USER_MENU_ID menu, EventBlocker.EventBlockType block)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + path, null, delegate(GameObject go)
        {
            EventBlocker.Create(go, block);
        });
    }
}
