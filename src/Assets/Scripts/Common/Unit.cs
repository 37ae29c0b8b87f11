/*
 * Keeps one shared parent for short-lived popups. goTemp makes a bare root object on first use,
 * and CreateSubPanel replaces it with a panel under a window.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    static GameObject m_goTemp;

    // the layer short-lived popups (float menu, tips) go under
    public static GameObject goTemp
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so a destroyed sub panel is
            // replaced by a new root.
            if (m_goTemp == null)
                m_goTemp = new GameObject("goTemp");
            return m_goTemp;
        }
    }

    public static void CreateSubPanel(GameObject wnd)
    {
        GameObject go = new GameObject("SubPanel");
        go.transform.parent = wnd.transform;
        go.transform.localPosition = new Vector3(0, 0, -20);
        go.AddComponent<UIPanel>();
        m_goTemp = go;
    }
}
