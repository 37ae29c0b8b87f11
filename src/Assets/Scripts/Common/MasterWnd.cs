/*
 * Keeps one current full-screen window in a static field. Create skips a path that is already
 * showing, while CreateNew always closes the current window through OnButtonExit before loading
 * the prefab under "DynamicPrefabs/". The load callback registers the new window, wires its
 * "ButtonExit" child to OnButtonExit, and then starts the InitDisplay coroutine that subclasses
 * override. UpdateDisplay<T> forwards data only when the current window is of type T.
 */
using System.Collections;
using UnityEngine;

// the one full-screen window: Create replaces the current Wnd
public class MasterWnd : BaseWnd
{
    const string ROOT = "DynamicPrefabs/";

    static MasterWnd m_Wnd;
    string m_strPath;

    public static MasterWnd Wnd
    {
        // Unity's overloaded == makes a destroyed window compare equal to null, so the getter
        // returns a plain null for it.
        get { return m_Wnd != null ? m_Wnd : null; }
        set { m_Wnd = value; }
    }

    public static void Create(string path, object param = null, object arg = null)
    {
        // The stored path is the one the caller passed, so the same window opened with and without
        // the prefix does not count as the same.
        if (Wnd != null && Wnd.m_strPath == path)
            return;
        CreateNew(path, param, arg);
    }

    public static void CreateNew(string path, object param, object arg)
    {
        if (Wnd != null)
            Wnd.OnButtonExit(null);
        // Cleared before loading, so a missing prefab, whose callback never runs, leaves no window
        // registered.
        Wnd = null;
        AssetBundleLoader.AddChild(null, path.StartsWith(ROOT) ? path : ROOT + path, param, delegate(GameObject go)
        {
            MasterWnd wnd = go.GetComponent<MasterWnd>();
            if (wnd == null)
                return;
            Wnd = wnd;
            wnd.m_strPath = path;
            Transform exit = go.transform.Find("ButtonExit");
            if (exit != null)
                GlobalMethod.RegistObjectMessage(exit.gameObject, go, "OnButtonExit");
            // InitDisplay starts only after Wnd points at this window, so its code can already
            // reach it through GetInstance.
            wnd.StartCoroutine(wnd.InitDisplay());
        });
    }

    public static T GetInstance<T>() where T : MasterWnd
    {
        return Wnd as T;
    }

    public static void UpdateDisplay<T>(object obj) where T : MasterWnd
    {
        T wnd = GetInstance<T>();
        if (wnd != null)
            wnd.UpdateDisplay(obj);
    }

    protected virtual IEnumerator InitDisplay()
    {
        yield break;
    }

    public virtual void UpdateDisplay(object obj)
    {
    }

    // go is the exit button, or null when the window is closed for another
    public virtual void OnButtonExit(GameObject go)
    {
        // The static field is cleared only if this is still the current window, so closing an old
        // window cannot drop a newer one.
        if (m_Wnd == this)
            m_Wnd = null;
        OnClose();
    }

    protected void CheckMasterFunc()
    {
    }
}
