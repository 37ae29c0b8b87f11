/*
 * Binds the fast-login identity held in PlayerInfo to an account and password typed in. Start sets
 * the login type and opens the platform connection if needed. A bind click checks the three
 * fields, marks each with a tick or cross, and connects with SendFastLoginInfo as the callback.
 * That callback sends the bind request with the password's MD5.
 */
using UnityEngine;

public class BindAccount : MasterWnd {
    public UIInput m_inputAccount;
    public UIInput m_inputPassword1;
    public UIInput m_inputPassword2;
    public UISprite m_spriteAccountTip;
    public UISprite m_spritePassword1Tip;
    public UISprite m_spritePassword2Tip;

    public GameObject m_btBack;
    public GameObject m_btBind;

	// Use this for initialization
	void Start () {
        GlobalMethod.RegistObjectMessage(m_btBind, gameObject, "ClickBind", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);

        m_spriteAccountTip.enabled = false;
        m_spritePassword1Tip.enabled = false;
        m_spritePassword2Tip.enabled = false;

        // A connection is started, with no callback, only when the platform is neither
        // initialising nor connected, so an existing link is reused.
        PlayerInfo.m_loginType = E_LoginType.BindAccountLogin;
        if(PlatformServer.GetNS() != NetState.NSInit && PlatformServer.GetNS() != NetState.NSConnected)
        {
            PlatformServer.ConnectPlatform(null);
        }
	}

    void ClickBind()
    {
        // An already-bound state stops here with a toast, before any field is checked.
        if (PlayerInfo.GetFastLoginState() == E_FastLoginState.eBinded)
        {
            Toast.Show("您暂时没有需要绑定的账号！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        if(CheckRegisterInfo(m_inputAccount.text, m_inputPassword1.text, m_inputPassword2.text))
            PlatformServer.ConnectPlatform(SendFastLoginInfo);
    }

    void SendFastLoginInfo()
    {
        string strFastAccount = string.Empty;
        string strFastPassword = string.Empty;
        // Only the MD5 of the first password is sent; the fast-login account comes from
        // PlayerInfo.CreateFastLoginInfo through its ref arguments.
        string strPasswordDstMd5 = ToolEncode.GetMd5(m_inputPassword1.text);

        PlayerInfo.CreateFastLoginInfo(ref strFastAccount, ref strFastPassword);

        PlatformServer.SendBindAccountInfo(strFastAccount, m_inputAccount.text, strPasswordDstMd5);
    }
    void ClickBack()
    {
        PlatformServer.Close();
        OnClose();
    }
    public void SaveBindPlayerInfo()
    {
        // Saves the entered account with the plain first-password text, not its hash, plus the
        // current remember flag, then closes the window.
        PlayerInfo.SavePlayerInfo1(m_inputAccount.text, m_inputPassword1.text, false, PlayerInfo.m_bRemenberPassword);
        OnClose();
    }
    bool CheckRegisterInfo(string strAccount,string strPassword1, string strPassword2)
    {
        bool ok = true;
        // All three tips first show as ticks. On a failed check, each tip turns into a cross on
        // its own when the error value is at or below that tip's threshold below.
        m_spriteAccountTip.enabled = true;
        m_spritePassword1Tip.enabled = true;
        m_spritePassword2Tip.enabled = true;

        string strCha = "win_ cha";
        string strGou = "win_gou";

        m_spriteAccountTip.spriteName = strGou;
        m_spritePassword1Tip.spriteName = strGou;
        m_spritePassword2Tip.spriteName = strGou;

        E_AccountPasswordError error = PlayerInfo.CheckAccountPassword(strAccount, strPassword1, strPassword2);
        if (error != E_AccountPasswordError.eOK)
        {
            Toast.Show(UILabelEx.Get(PlayerInfo.m_AccountPasswordTip[(int)error]), null, "DynamicPrefabs/UIToast/Toast");
            if (error <= E_AccountPasswordError.eErrorPassword2AndPassword1Discrepancy) m_spritePassword2Tip.spriteName = strCha;
            if (error <= E_AccountPasswordError.eErrorPasswordLeast) m_spritePassword1Tip.spriteName = strCha;
            if (error <= E_AccountPasswordError.eErrorSymbol) m_spriteAccountTip.spriteName = strCha;
            ok = false;
        }
        // Resizes each sprite to its newly assigned image.
        m_spriteAccountTip.MakePixelPerfect();
        m_spritePassword1Tip.MakePixelPerfect();
        m_spritePassword2Tip.MakePixelPerfect();
        return ok;
    }

    public static void Create()
    {
        Create("Login/BindAccountWindow");
    }
}
