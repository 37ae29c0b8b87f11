/*
 * Runs the login scene against PlatformStandIn and ValidateStandIn servers and checks each
 * window's input checks, the packets it sends and what it saves. StartScene resets the engine,
 * points persistentDataPath at a temp folder and replaces both servers. Unless told to keep
 * PlayerPrefs.txt it deletes it, so StartScene(true) acts as a restart that reads saved accounts
 * back. Touch drops queued toasts before touching, so Tip shows only the toast that touch raised.
 * Got and Sent wait on a server for a packet by sub id, and Got returns null when none arrives in
 * time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static CMD_GAME;

public class LoginTests
{
    /// <summary>
    /// These stay static so the next StartScene can dispose the previous pair before opening new
    /// ones; both are always created together.
    /// </summary>
    static PlatformStandIn s_platform;
    static ValidateStandIn s_validate;

    // the login scene with the platform and validate stand-ins; a restart (PlayerPrefs read again), fresh saved data unless kept
    static void StartScene(bool bKeepPrefs = false)
    {
        GameFixture.Reset();
        // Every test shares this one folder under the temp path, so saved data is only carried
        // over when bKeepPrefs asks for it.
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "login-tests")).FullName;
        if (!bKeepPrefs)
            File.Delete(Path.Combine(dir, "PlayerPrefs.txt"));
        Application.persistentDataPath = dir;
        if (s_platform != null) { s_platform.Dispose(); s_validate.Dispose(); }
        s_platform = new PlatformStandIn();
        s_validate = new ValidateStandIn();
        // The ports of the new servers are set and both connections closed, so the scene connects
        // afresh to this pair.
        PlatformServer.m_iPort = s_platform.Port;
        ValidateServer.m_iPort = s_validate.Port;
        PlatformServer.Close();
        ValidateServer.Close();
        Program.CreateLoginScene();
        // Two frames let the scene build its first window before the test looks it up.
        Step(2);
    }

    static T Wnd<T>() where T : MasterWnd => MasterWnd.GetInstance<T>();

    static T Open<T>(Action create) where T : MasterWnd
    {
        create();
        Step();
        return Wnd<T>();
    }

    static void Step(int n = 1) => GameFixture.Step(n);

    static bool Until(Func<bool> cond) => GameFixture.StepUntil(cond);

    static string Tip() => GameFixture.Text("Toast");

    static void Touch(GameObject go)
    {
        // Up to nine queued toasts are dropped here, so that Tip afterwards reads a toast raised
        // by this touch.
        for (int i = 0; i < 9; i++)
            Toast.Dequeue();
        UICamera.Touch(go);
        Step();
    }

    /// <summary>
    /// Only SubID is matched, not the main id. Tests that expect nothing to be sent wait 200 ms
    /// instead of 2000.
    /// </summary>
    static StandInServer.Packet Got(StandInServer server, CMD_GAME sub, int ms = 2000) => server.WaitFor(p => p.SubID == (uint)sub, ms);

    static T Sent<T>(StandInServer server, CMD_GAME sub) where T : struct => Converter.Bytes2Struct<T>(Got(server, sub).Data);

    [Fact]
    public void AccountLoginFillsSavedAccountChecksAndSends()
    {
        StartScene();
        // Two accounts are saved, alice01 last and with the final flag true; after the restart
        // alice01 is listed first and fills the form.
        PlayerInfo.SavePlayerInfo1("bob2", "bobpass", false, false);
        PlayerInfo.SavePlayerInfo1("alice01", "secret1", false, true);
        StartScene(true);
        Touch(Wnd<StartLoginPanel>().m_btAccount);
        AccountLoginPanel alp = Wnd<AccountLoginPanel>();
        Step();

        // The password field holds the fixed text checked here, not the saved password, and the
        // tick sprite is shown.
        Assert.Equal(new object[] { "alice01", "~!@#$%", true }, new object[] { alp.m_inputAccount.text, alp.m_inputPassword.text, alp.m_spRight.gameObject.activeSelf });
        Assert.Equal(new[] { "alice01", "bob2" }, alp.m_btDown.items);
        // Picking bob2, which was saved with the final flag false, clears the password and hides
        // the tick.
        alp.m_btDown.selection = "bob2";
        Assert.Equal(new object[] { "", false }, new object[] { alp.m_inputPassword.text, alp.m_spRight.gameObject.activeSelf });
        Touch(alp.m_btRemenber);
        Assert.True(PlayerInfo.m_bRemenberPassword);

        // "123" is under six characters, so the toast appears and the platform gets no login
        // within 200 ms.
        alp.m_inputPassword.text = "123";
        Touch(alp.m_btLogin);
        Assert.Equal("密码长度不能少于6位", Tip());
        Assert.Null(Got(s_platform, SUB_P_ACCOUNT_LOGIN, 200));

        alp.m_inputPassword.text = "bobpass1";
        Touch(alp.m_btLogin);
        CMD_P_AccountLogin sent = Sent<CMD_P_AccountLogin>(s_platform, SUB_P_ACCOUNT_LOGIN);
        // The password goes out as ToolEncode.GetMd5 of the typed text, never as typed.
        Assert.Equal(new[] { "bob2", ToolEncode.GetMd5("bobpass1") }, new[] { sent.cAccount, sent.cPassword });
        Assert.True(Until(() => Wnd<ServerListPanel>() != null));
        // Choosing alice01 and logging in without typing uses the saved password: the validate key
        // equals the MD5 of secret1.
        Open<AccountLoginPanel>(AccountLoginPanel.Create).m_btDown.selection = "alice01";
        Touch(Wnd<AccountLoginPanel>().m_btLogin);
        Assert.True(Until(() => PlayerInfo.m_validate.cValidateKey == ToolEncode.GetMd5("secret1") && Wnd<ServerListPanel>() != null));
        Assert.Equal(PlatformStandIn.UserID("alice01"), PlayerInfo.m_validate.iUserID);

        Touch(Open<AccountLoginPanel>(AccountLoginPanel.Create).m_btFastLogin);
        string src = "", dst = "";
        // CreateFastLoginInfo fills src with the fast-login account, which the fast login must
        // send as cAccount.
        PlayerInfo.CreateFastLoginInfo(ref src, ref dst);
        Assert.Equal(src, Sent<CMD_P_AccountLogin>(s_platform, SUB_P_FAST_LOGIN).cAccount);
        Assert.True(Until(() => Wnd<ServerListPanel>() != null));

        Touch(Open<AccountLoginPanel>(AccountLoginPanel.Create).m_btRegister);
        Assert.NotNull(Wnd<RegisterPanel>());
        Touch(Open<AccountLoginPanel>(AccountLoginPanel.Create).m_btBack);
        Assert.NotNull(Wnd<StartLoginPanel>());
    }

    [Fact]
    public void BindAccountMarksFieldsSendsAndSaves()
    {
        StartScene();
        BindAccount ba = Open<BindAccount>(BindAccount.Create);
        ba.m_inputAccount.text = "carol9";
        ba.m_inputPassword1.text = "goodpass";
        ba.m_inputPassword2.text = "goodpas";
        Touch(ba.m_btBind);
        Assert.Equal("两次输入的密码不一致", Tip());
        // The account and first password get the tick sprite, and only the mismatched second
        // password gets the cross sprite.
        Assert.Equal(new[] { "win_gou", "win_gou", "win_ cha" }, new[] { ba.m_spriteAccountTip.spriteName, ba.m_spritePassword1Tip.spriteName, ba.m_spritePassword2Tip.spriteName });
        Assert.Null(Got(s_platform, SUB_P_BIND_ACCOUNT, 200));

        ba.m_inputPassword2.text = "goodpass";
        Touch(ba.m_btBind);
        CMD_P_BindAccount sent = Sent<CMD_P_BindAccount>(s_platform, SUB_P_BIND_ACCOUNT);
        string src = "", dst = "";
        PlayerInfo.CreateFastLoginInfo(ref src, ref dst);
        // A bind sends the device's fast-login account together with the new account and the MD5
        // of its password.
        Assert.Equal(new[] { src, "carol9", ToolEncode.GetMd5("goodpass") }, new[] { sent.cFastAccount, sent.cAccount, sent.cPassword });
        // Unity's == returns true for a destroyed object, so this waits until the bind window is
        // destroyed.
        Assert.True(Until(() => ba == null));
        Assert.Equal("carol9", PlayerInfo.m_saveAccountInfo[0].cUserAccount);

        // Once the account is bound, a second bind only shows this toast.
        Touch(Open<BindAccount>(BindAccount.Create).m_btBind);
        Assert.Equal("您暂时没有需要绑定的账号！", Tip());
        Touch(Wnd<BindAccount>().m_btBack);
        // Back closes the platform connection and removes the window.
        Assert.Equal(NetState.NSClosed, PlatformServer.GetNS());
        Assert.Null(GameObject.Find("BindAccountWindow"));
    }

    [Fact]
    public void CreateLordSelectsProfessionAndEntersGame()
    {
        StartScene();
        // GamePort is where the validate server sends the client after creation. 4242 should come
        // back in the create packet and as the game id.
        GameServer game = new GameServer();
        s_validate.GamePort = game.Port;
        PlayerInfo.m_validate.iUserID = 4242;
        (Resources.Load("DynamicPrefabs/Login/CreateLordsPanel") as GameObject).transform.Find("m_btLords0").localPosition = new Vector3(-100, 0, 0);
        VersionDefine.m_defaultPro = LordsProfession.Barbarians;
        CreateLordsPanel clp = Open<CreateLordsPanel>(CreateLordsPanel.Create);
        // VersionDefine is static, so the default is set back once the panel exists.
        VersionDefine.m_defaultPro = LordsProfession.FirePriest;
        Assert.Equal(new[] { 0f, -100f }, new[] { clp.m_btLords[0].transform.localPosition.x, clp.m_btLords[1].transform.localPosition.x });
        // The random name always falls within 2 to 5 characters, the same length rule
        // BadLordNamesGetTheirToasts checks.
        Assert.InRange(clp.m_inputLordsName.text.Length, 2, 5);
        int iSelected = Array.FindIndex(clp.m_btLords, bt => bt.transform.Find("Light/spLight").gameObject.activeSelf);
        // A lit button's sprite name ends in "1", and a deselected one ends in "2", as the swap
        // below shows.
        Assert.EndsWith("1", clp.m_btLords[iSelected].GetComponentInChildren<UISprite>().spriteName);
        Assert.Equal(NetState.NSConnected, ValidateServer.GetNetState());

        // the random lord may be the third: start the swap from the first
        Touch(clp.m_btLords[iSelected = 0]);
        // Button 2 takes the lit sprite "win_qiangnu1" and the name sprite "txt_lieshou", and
        // button 0 loses its light.
        Touch(clp.m_btLords[2]);
        Assert.Equal("win_qiangnu1", clp.m_btLords[2].transform.Find("Background").GetComponent<UISprite>().spriteName);
        Assert.EndsWith("2", clp.m_btLords[iSelected].transform.Find("Background").GetComponent<UISprite>().spriteName);
        Assert.False(clp.m_btLords[iSelected].transform.Find("Light/spLight").gameObject.activeSelf);
        Assert.Equal("txt_lieshou", clp.m_spLordsName.spriteName);

        clp.m_inputLordsName.text = "";
        Touch(clp.m_btRandName);
        Assert.NotEqual("", clp.m_inputLordsName.text);

        clp.m_inputLordsName.text = "李天云";
        // The validate connection is closed first; the create packet still reaching s_validate
        // shows that creating reconnects.
        ValidateServer.Close();
        Touch(clp.m_btCreateLords);
        CMD_V_CreateLord sent = Sent<CMD_V_CreateLord>(s_validate, SUB_V_CREATE_LORD);
        // Button 2 maps to occupation 3, and the typed name and user id are sent unchanged.
        Assert.Equal(new object[] { 4242u, "李天云", 3 }, new object[] { sent.iUserID, sent.cNickName, sent.iOccupation });
        Assert.True(Until(() => game.ClientCount > 0));
        Assert.Equal(4242u, PlayerInfo.m_dwGameID);
        game.Dispose();

        Touch(clp.m_btBack);
        Assert.NotNull(Wnd<ServerListPanel>());
        // Back returns to the server list with ServerListPanel.m_bBack false.
        Assert.False(ServerListPanel.m_bBack);
    }

    [Fact]
    public void ButtonLordsSwapsTheSelectedButton()
    {
        EngineLoop.Reset();
        // In the LordsSelect prefab the selected button is the one with its collider off, and
        // Button2 starts that way.
        AssetBundleLoader.AddChild(null, "DynamicPrefabs/Login/LordsSelect", null, null);
        ButtonLords.InitState();
        GameObject bt2 = GameObject.Find("LordsSelect/Button2"), bt3 = GameObject.Find("LordsSelect/Button3");
        Assert.False(bt2.collider.enabled);

        // Selecting through Button3 moves the disabled collider and the "1" sprite to it, gives
        // Button2 the "2" sprite and sets ButtonLords.profession.
        bt3.SendMessage("SelectOneProfession", LordsProfession.Hunter);
        Assert.Equal(new object[] { false, true, "box_chuangjianjuese1", "box_chuangjianjuese2", LordsProfession.Hunter },
            new object[] { bt3.collider.enabled, bt2.collider.enabled, bt3.GetComponentInChildren<UISprite>().spriteName, bt2.GetComponentInChildren<UISprite>().spriteName, ButtonLords.profession });
    }

    [Fact]
    public void AnnouncementShowsFirstAndOpensDaily()
    {
        EngineLoop.Reset();
        long ann = (long)D_SYSTEM_MESSAGE.SM_GET_ANNOUNCEMENT_INFO;
        // The dictionary is cleared so only the two announcements below exist, and the one keyed 1
        // is shown.
        PlayerData.GlobalData.GetDict(ann).Clear();
        PlayerData.GlobalData[ann, 1] = new CMD_G_Announcement { cContent = "公告一" };
        PlayerData.GlobalData[ann, 2] = new CMD_G_Announcement { cContent = "公告二" };
        PlayerData.MyData = new PlayerData();
        // Daily login data and an open SignIn function are put in place for the WndDaily window
        // that appears after the announcement closes.
        PlayerData.MyData[(long)D_SYSTEM_MESSAGE.SM_GET_DAILY_LOGIN_EVERYDAY_REWARD_INFO, 0] = new CMD_G_DailyLogin();
        PlayerData.MyData[(long)PLAYERDATAID.MASTER_FUNCTIONOPENMGR_CMD_S, 1] = new CMD_G_FunctionOpen { iType = (int)MainUI.FUNC.SignIn };

        GameAnnouncementPanel.Create(true);
        Step();
        Assert.Equal("公告一", GameFixture.Text("GameAnnouncementPanel/m_lbAnnouncement"));
        Touch(((GameAnnouncementPanel)PopupWnd.Instance).btnClose.gameObject);
        Step();
        Assert.Null(PopupWnd.Instance);
        Assert.NotNull(GameObject.Find("WndDaily"));
    }

    [Fact]
    public void ChangeServerLogsInAgainWithTheSavedAccount()
    {
        StartScene();
        // With m_bChangeServer set and NomalLogin, the restart logs in with the saved account and
        // MD5 password without any touch.
        PlayerInfo.m_bRemenberPassword = false;
        PlayerInfo.SavePlayerInfo1("dave77", "davepass", false, false);
        PlayerInfo.m_bChangeServer = true;
        PlayerInfo.m_loginType = E_LoginType.NomalLogin;
        StartScene(true);
        CMD_P_AccountLogin sent = Sent<CMD_P_AccountLogin>(s_platform, SUB_P_ACCOUNT_LOGIN);
        Assert.Equal(new[] { "dave77", ToolEncode.GetMd5("davepass") }, new[] { sent.cAccount, sent.cPassword });
        Assert.True(Until(() => Wnd<ServerListPanel>() != null));

        PlayerInfo.m_bChangeServer = true;
        // With FastLogin as the login type, the restart sends a fast login instead.
        PlayerInfo.m_loginType = E_LoginType.FastLogin;
        StartScene(true);
        Assert.NotNull(Got(s_platform, SUB_P_FAST_LOGIN));

        // m_bChangeAccount opens the account window instead, filled with the saved account and an
        // empty password, since the account was saved with m_bRemenberPassword false.
        PlayerInfo.m_bChangeAccount = true;
        StartScene(true);
        Assert.Equal(new[] { "dave77", "" }, new[] { Wnd<AccountLoginPanel>().m_inputAccount.text, Wnd<AccountLoginPanel>().m_inputPassword.text });
    }

    [Fact]
    public void AccountPasswordErrorsComeInFieldOrder()
    {
        EngineLoop.Reset();
        // Errors are returned in field order: account length, then symbols ("_" is rejected), then
        // password length (5 fails, 6 passes), then a mismatch.
        Assert.Equal(E_AccountPasswordError.eErrorAccountLeast, PlayerInfo.CheckAccountPassword("ab", "x", "y"));
        Assert.Equal(E_AccountPasswordError.eErrorSymbol, PlayerInfo.CheckAccountPassword("ab_cd", "x", "y"));
        Assert.Equal(E_AccountPasswordError.eErrorPasswordLeast, PlayerInfo.CheckAccountPassword("abcd", "12345", "y"));
        Assert.Equal(E_AccountPasswordError.eErrorPassword2AndPassword1Discrepancy, PlayerInfo.CheckAccountPassword("abcd", "123456", "y"));
        Assert.Equal(E_AccountPasswordError.eOK, PlayerInfo.CheckAccountPassword("abcd", "123456", "123456"));
        // The second password argument is optional, and without it only the other checks apply.
        Assert.Equal(E_AccountPasswordError.eOK, PlayerInfo.CheckAccountPassword("abcd", "123456"));
    }

    [Fact]
    public void BadLordNamesGetTheirToasts()
    {
        StartScene();
        CreateLordsPanel clp = Open<CreateLordsPanel>(CreateLordsPanel.Create);
        // Even entries are names to try and each next entry is a fragment its toast must contain.
        // The cases are an underscore, two rejected words, U+3164 between characters, an empty
        // name and a six-character name.
        string[] names = { "王_天", "不合法", "傻逼王", "敏感", "王\u3164天", "不可见", "", "小于", "王天云风龙飞", "大于5" };
        for (int i = 0; i < names.Length; i += 2)
        {
            clp.m_inputLordsName.text = names[i];
            Touch(clp.m_btCreateLords);
            Assert.Contains(names[i + 1], Tip());
        }
        // No invalid name produces a create packet.
        Assert.Null(Got(s_validate, SUB_V_CREATE_LORD, 200));
    }
}
