/*
 * Opens a prefab by its full path, records its PopupWnd as the static instance, and calls the
 * virtual Init with the same param the prefab's Ready message received. OnDestroy clears the
 * instance, but only when it still points at this window.
 */
using UnityEngine;

// a modal window over the current one: Create(full path, param) then Init(param)
public class PopupWnd : BaseWnd
{
    static PopupWnd m_Instance;

    public static PopupWnd Instance
    {
        // A destroyed window compares equal to null in Unity, so the getter returns a plain null
        // for it.
        get { return m_Instance != null ? m_Instance : null; }
    }

    public static void Create(string path, object param, bool bQueue = false)
    {
        AssetBundleLoader.AddChild(null, path, param, delegate(GameObject go)
        {
            PopupWnd wnd = go.GetComponent<PopupWnd>();
            if (wnd == null)
                return;
            m_Instance = wnd;
            wnd.Init(param);
        });
    }

    protected virtual void Init(object param)
    {
    }

    protected virtual void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }
}
