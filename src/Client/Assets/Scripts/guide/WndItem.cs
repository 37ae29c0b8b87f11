/*
 * Window whose title button, wired in Start, opens the MasterTitle window by name.
 */
using UnityEngine;

public class WndItem : MasterWnd
{
    public GameObject btTitle;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btTitle, gameObject, "OnButtonTitle", UIButtonMessage.Trigger.OnClick);
    }

    void OnButtonTitle(GameObject go)
    {
        MasterWnd.Create("MasterTitle");
    }
}
