/*
 * Reads server settings from a tab-separated config file and runs the login exchange with the
 * platform server over one static socket. ConnectPlatform creates the polling object on first use,
 * connects if needed, and runs the callback only once connected. The Send methods serialise packed
 * structs under the logon main command. Each frame Update handles every received reply. A login
 * success stores the validate reply, saves the account for normal logins and opens the server
 * list; a bind success records the binding and lets an open BindAccount window save it.
 * SendLoginInfo must run before its reply arrives, because Update saves the account and hash
 * stored there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// the platform (account) server's client; its object polls the connection each frame
public class PlatformServer : MonoBehaviour
{
    public static string m_strIP = GetSetting("PlatformIP");
    public static int m_iPort = int.Parse(GetSetting("PlatformPort"));

    static GameSocket m_socket = new GameSocket();
    static PlatformServer m_instance;
    static string m_strLoginAccount;
    static string m_strLoginPasswordMD5;

    /// <summary>
    /// Returns the second tab-separated field of the first line whose first field equals the key,
    /// or empty if no line matches; for example, a line PlatformIP&lt;tab&gt;x gives x. The file is
    /// read again on every call.
    /// </summary>
    public static string GetSetting(string strKey)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "Servers.txt")))
        {
            string[] items = line.Split('\t');
            if (items[0] == strKey)
                return items[1];
        }
        return string.Empty;
    }

    public static NetState GetNS()
    {
        return m_socket.GetNetState();
    }

    public static void ConnectPlatform(Action onConnected)
    {
        // The polling object is created once and survives scene loads, so Update keeps receiving
        // replies after the scene changes.
        if (m_instance == null)
        {
            GameObject go = new GameObject("PlatformServer");
            m_instance = go.AddComponent<PlatformServer>();
            DontDestroyOnLoad(go);
        }
        if (GetNS() != NetState.NSConnected)
            m_socket.Connect(m_strIP, m_iPort);
        // The state is read again after the connect attempt, so a failed attempt shows a toast and
        // skips the callback.
        if (GetNS() != NetState.NSConnected)
            Toast.Show(UILabelEx.Get("无法连接服务器，请稍后再试"), null, "DynamicPrefabs/UIToast/Toast");
        else if (onConnected != null)
            onConnected();
    }

    public static void Close()
    {
        m_socket.Close();
    }

    public static void SendLoginInfo(string strAccount, string strPasswordMD5)
    {
        // Stored so that Update can save this account and hash when the login-success reply
        // arrives.
        m_strLoginAccount = strAccount;
        m_strLoginPasswordMD5 = strPasswordMD5;
        CMD_P_AccountLogin cmd = new CMD_P_AccountLogin();
        cmd.cAccount = strAccount;
        cmd.cPassword = strPasswordMD5;
        m_socket.Send(Converter.Struct2Bytes(cmd), (uint)CMD_GAME.MAIN_P_LOGON, (uint)CMD_GAME.SUB_P_ACCOUNT_LOGIN);
    }

    public static void SendFastLoginInfo()
    {
        // The login type is set first so that the success handler skips saving. The account is the
        // device's fast-login key, and the password is that key's MD5.
        PlayerInfo.m_loginType = E_LoginType.FastLogin;
        CMD_P_AccountLogin cmd = new CMD_P_AccountLogin();
        PlayerInfo.CreateFastLoginInfo(ref cmd.cAccount, ref cmd.cPassword);
        m_socket.Send(Converter.Struct2Bytes(cmd), (uint)CMD_GAME.MAIN_P_LOGON, (uint)CMD_GAME.SUB_P_FAST_LOGIN);
    }

    public static void SendBindAccountInfo(string strFastAccount, string strAccount, string strPasswordMD5)
    {
        CMD_P_BindAccount cmd = new CMD_P_BindAccount();
        cmd.cFastAccount = strFastAccount;
        cmd.cAccount = strAccount;
        cmd.cPassword = strPasswordMD5;
        m_socket.Send(Converter.Struct2Bytes(cmd), (uint)CMD_GAME.MAIN_P_LOGON, (uint)CMD_GAME.SUB_P_BIND_ACCOUNT);
    }

    void Update()
    {
        CMD_Net_Mes nm;
        // Loops until Receive returns null, so all replies queued since the last frame are handled
        // in one frame; replies with other sub IDs are ignored.
        while ((nm = m_socket.Receive()) != null)
        {
            if (nm.dwSubID == (uint)CMD_GAME.SUB_P_LOGIN_SUC)
            {
                PlayerInfo.m_validate = Converter.Bytes2Struct<CMD_P_Validate>(nm.byteData);
                if (PlayerInfo.m_loginType == E_LoginType.NomalLogin)
                    PlayerInfo.SavePlayerInfo1(m_strLoginAccount, m_strLoginPasswordMD5, true, PlayerInfo.m_bRemenberPassword);
                ServerListPanel.Create();
            }
            else if (nm.dwSubID == (uint)CMD_GAME.SUB_P_BIND_SUC)
            {
                PlayerInfo.SetFastLoginBinded();
                BindAccount wnd = MasterWnd.GetInstance<BindAccount>();
                if (wnd != null)
                    wnd.SaveBindPlayerInfo();
            }
        }
    }
}
