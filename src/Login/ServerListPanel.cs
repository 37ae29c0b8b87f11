/*
 * Server list window showing the validate server's ID; clicking the server opens the create-lord
 * panel. If m_bBack was set before the window opens, Start clears it and closes the validate
 * connection first.
 */
using UnityEngine;

public class ServerListPanel : MasterWnd
{
    public const string WIN_PATH = "Login/ServerListPanel";

    public static bool m_bBack = false;

    public GameObject m_btServer;
    public UILabel m_lbServer;

    void Start()
    {
        if (m_bBack)
        {
            m_bBack = false;
            ValidateServer.Close();
        }
        m_lbServer.text = UILabelEx.Format("{0}服", ValidateServer.m_iSid);
        GlobalMethod.RegistObjectMessage(m_btServer, gameObject, "ClickServer", UIButtonMessage.Trigger.OnClick, true);
    }

    void ClickServer()
    {
        CreateLordsPanel.Create();
    }

    public static void Create()
    {
        Create(WIN_PATH);
    }
}
