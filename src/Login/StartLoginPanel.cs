/*
 * Opening login window. Start calls SetVasion(true) and wires the account button to the account
 * login panel; BackHere just reopens this window.
 */
using UnityEngine;

public class StartLoginPanel : MasterWnd
{
    public const string WIN_PATH = "Login/StartLoginPanel";

    public GameObject m_btAccount;

    void Start()
    {
        InitLoginScenes.SetVasion(true);
        GlobalMethod.RegistObjectMessage(m_btAccount, gameObject, "ClickAccount", UIButtonMessage.Trigger.OnClick, true);
    }

    void ClickAccount()
    {
        AccountLoginPanel.Create();
    }

    public static void Create()
    {
        Create(WIN_PATH);
    }

    public static void BackHere()
    {
        Create();
    }
}
