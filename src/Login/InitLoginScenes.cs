/*
 * Sets up the login scene. Awake clears state from a previous session, sets frame rate, background
 * and sleep behaviour, starts audio, stores the version label in a static, and makes sure the
 * persistent NetLogin object exists. Start shows the version, closes the game socket and loads
 * saved player info. It then routes to a panel or a reconnect according to the change-server and
 * change-account flags in PlayerInfo.
 */
using UnityEngine;

public class InitLoginScenes : MonoBehaviour {
     public UILabel m_lbVasion;
     public static GameObject m_objVasion;

    // Use this for initialization
	void Awake () {
        GameExit.ClearData();

        Application.targetFrameRate = 25;
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AudioMain.InitSetting();
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_LOGINSUC, AudioMain.STYLE.New);
        AudioMain.PlayMusicAudio(Loading.PreloadSceneMusic("Login"));

        // SetVasion reads this static, so it works only while this object exists; OnDestroy clears
        // it.
        m_objVasion = m_lbVasion.gameObject;

        GetNetLogin();
        UCCallbackMessage.Init();

        GuideStoryChapter.Init();
	}
    public static GameObject GetNetLogin()
    {
        GameObject go = GameObject.Find("NetLogin");
        if (go == null)
        {
            go = new GameObject("NetLogin");
            go.AddComponent<ScriptInfo>();
        }
        // Called even when the object already exists, so it survives scene loads either way.
        DontDestroyOnLoad(go);
        return go;
    }

	void Start () {
        SetVasion(true);
        // The high bits give the build and the low 16 bits the patch, padded to three digits:
        // APK_VER 131117 (2 << 16 | 45) shows "v2.045".
        long build = VersionDefine.APK_VER >> 16;
        long patch = VersionDefine.APK_VER & 0xFFFF;
        m_lbVasion.text = string.Format("v{0}.{1:000}", build, patch);
        HandleGameNetMessage.Socket.Close();

        PlayerInfo.LoadAllInfo();
        CheckStatus();
	}
    void CheckStatus()
    {
        if (PlayerInfo.m_bChangeServer)
        {
            // Each flag is cleared before it is acted on, so the reroute happens once each time
            // the flag is set.
            PlayerInfo.m_bChangeServer = false;
            // FastLogin sends fast-login info on connect; other types resend the stored account
            // and hash, or the SDK's relogin info.
            if(PlayerInfo.m_loginType == E_LoginType.FastLogin)
            {
                PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
            }
            else
            {
                PlatformServer.ConnectPlatform(SendReLoginInfo);
            }
        }
        else if(PlayerInfo.m_bChangeAccount)
        {
            PlayerInfo.m_bChangeAccount = false;
            // Without an SDK the account window opens; with one, the start panel opens and SDK
            // login starts.
            if (!SdkControl.IsValid())
                AccountLoginPanel.Create();
            else
            {
                StartLoginPanel.Create();
                SdkControl.Login();
            }
        }
        else
        {
            StartLoginPanel.Create();
        }
    }
    void CheckLoginStatus()
    {
        // Reconnects only when the platform is neither initialising nor connected.
        if (PlatformServer.GetNS() != NetState.NSInit && PlatformServer.GetNS() != NetState.NSConnected)
        {
            if (PlayerInfo.m_bChangeServer)
            {
                PlayerInfo.m_bChangeServer = false;
                if (PlayerInfo.m_loginType == E_LoginType.FastLogin)
                {
                    PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
                }
                else
                {
                    PlatformServer.ConnectPlatform(SendReLoginInfo);
                }
            }
            else
            {
                PlatformServer.ConnectPlatform(null);
            }
        }
    }

    void SendReLoginInfo()
    {
        if (!SdkControl.IsValid())
            PlatformServer.SendLoginInfo(PlayerInfo.m_strAccount, PlayerInfo.m_strPasswordMD5);
        else
            SdkControl.singleton.SendReLoginInfo();
    }
    public static void ChangeLoginType()
    {

    }
    void OnDestroy()
    {
        m_objVasion = null;
    }
    public static void SetVasion(bool bActive)
    {
        // Changes the active state only when it differs from the requested one.
        if (bActive != m_objVasion.activeSelf)
            m_objVasion.SetActive(bActive);
    }
}
