/*
 * Base for tower popup panels that keeps at most one tracked panel open. Create destroys the
 * current panel before loading the prefab. Ready names the object after the last path segment and
 * records it, and Init wires the exit button and the background collider to ClickExit.
 */
using System;
using UnityEngine;

public class TowerBasePanel : MonoBehaviour
{
    public GameObject m_btExit;
    private static TowerBasePanel m_hWnd = null;

    public static void Create(string trPath, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        if (m_hWnd != null)
        {
            Destroy(m_hWnd.gameObject);
            m_hWnd = null;
        }
        AssetBundleLoader.AddChild(parent, trPath, trPath, onFinish);
    }

    void Ready(object param)
    {
        string strName = (string)param;
        // For example, "DynamicPrefabs/ElemTower/TowerElemAddPanel" gives "TowerElemAddPanel". A
        // path without '/' gives LastIndexOf -1, so the whole path is used.
        name = strName.Substring(strName.LastIndexOf('/') + 1);
        m_hWnd = this;
        Init();
    }

    protected virtual void Init()
    {
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick);
        MasterWnd.InitCollider(gameObject, "ClickExit");
        transform.localPosition = new Vector3(0, 0, -5);
    }

    void ClickExit()
    {
        m_hWnd = null;
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // The handle is cleared only if it still points here, so destroying an older panel does
        // not drop a newer one.
        if (m_hWnd == this)
            m_hWnd = null;
    }

}
