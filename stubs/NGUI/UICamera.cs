// Replaces NGUI 2.x UICamera: its event statics and, for the host, a touch delivered as NGUI's event system does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;
    static GameObject mSel;

    // Setting it sends OnSelect(false) to the previous object and OnSelect(true) to the new one.
    public static GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel != value)
            {
                GameObject old = mSel;
                mSel = value;
                Notify(old, "OnSelect", false);
                Notify(mSel, "OnSelect", true);
            }
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    // A tap on go: nothing when go is inactive or its collider is disabled (a missing collider is added, as a
    // touchable widget has one). Else lastHit is go's collider, then OnPress(true), OnSelect(false) to the
    // previous selection, OnPress(false), OnSelect(true) when the selection moved, OnClick.
    public static bool Touch(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled)
        {
            return false;
        }
        if (col == null)
        {
            col = NGUITools.AddWidgetCollider(go);
        }
        // Only the collider is filled in. NGUI takes lastHit from a physics raycast, with its
        // point, normal and distance.
        lastHit = new RaycastHit();
        lastHit.collider = col;
        Notify(go, "OnPress", true);
        if (mSel != go)
        {
            selectedObject = null;
        }
        Notify(go, "OnPress", false);
        if (mSel != go)
        {
            mSel = go;
            Notify(go, "OnSelect", true);
        }
        Notify(go, "OnClick", null);
        return true;
    }
}
