/*
 * Connects to the validate server using values read through PlatformServer.GetSetting, and sends
 * the create-lord request with the key from the platform login. Connect can send the pending lord
 * info at once when the create panel's click flag is set. Update handles the success reply: it
 * stores the game ID, closes this socket and passes the returned address to EnterGame.
 */
using UnityEngine;

// the validate (game login) server's client; its object polls the connection each frame
public class ValidateServer : MonoBehaviour
{
    public static string m_strIP = PlatformServer.GetSetting("ValidateIP");
    public static int m_iPort = int.Parse(PlatformServer.GetSetting("ValidatePort"));
    public static int m_iSid = int.Parse(PlatformServer.GetSetting("ValidateSid"));

    static GameSocket m_socket = new GameSocket();
    static ValidateServer m_instance;

    public static NetState GetNetState()
    {
        return m_socket.GetNetState();
    }

    public static void Connect(string strIP, int iPort, int iSid)
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("ValidateServer");
            m_instance = go.AddComponent<ValidateServer>();
            DontDestroyOnLoad(go);
        }
        m_iSid = iSid;
        m_socket.Connect(strIP, iPort);
        CreateLordsPanel wnd = MasterWnd.GetInstance<CreateLordsPanel>();
        // The flag is cleared before sending so that a later Connect does not send again. If the
        // connection failed or the panel is gone, nothing is sent and the flag stays set.
        if (GetNetState() == NetState.NSConnected && CreateLordsPanel.m_bClickCreate && wnd != null)
        {
            CreateLordsPanel.m_bClickCreate = false;
            wnd.SendLordInfo();
        }
    }

    public static void Close()
    {
        m_socket.Close();
    }

    public static void SendCreateLordInfo(uint iUserID, string strName, int iOccupation)
    {
        CMD_V_CreateLord cmd = new CMD_V_CreateLord();
        cmd.iUserID = iUserID;
        // Uses the key that PlatformServer stored when the login-success reply arrived, so the
        // platform login must finish first.
        cmd.cValidateKey = PlayerInfo.m_validate.cValidateKey;
        cmd.cNickName = strName;
        cmd.iOccupation = iOccupation;
        m_socket.Send(Converter.Struct2Bytes(cmd), (uint)CMD_GAME.MAIN_V_VALIDATE, (uint)CMD_GAME.SUB_V_CREATE_LORD);
    }

    void Update()
    {
        CMD_Net_Mes nm;
        while ((nm = m_socket.Receive()) != null)
        {
            if (nm.dwSubID == (uint)CMD_GAME.SUB_V_CREATE_LORD_SUC)
            {
                CMD_V_CreateLordSuc cmd = Converter.Bytes2Struct<CMD_V_CreateLordSuc>(nm.byteData);
                PlayerInfo.m_dwGameID = cmd.dwGameID;
                // This connection closes once the game server address arrives, before the game
                // connection starts.
                m_socket.Close();
                EnterGame.Connect(cmd.cGameIP, cmd.iGamePort);
            }
        }
    }
}
