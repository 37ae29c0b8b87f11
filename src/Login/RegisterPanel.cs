/*
 * Registration window opened by its resource path; its back button opens the account login panel.
 */
using UnityEngine;

public class RegisterPanel : MasterWnd
{
    public const string WIN_PATH = "Login/RegisterPanel";

    public GameObject m_btBack;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);
    }

    void ClickBack()
    {
        AccountLoginPanel.Create();
    }

    public static void Create()
    {
        Create(WIN_PATH);
    }
}
