/*
 * Drives the account-and-password login window. Start wires the buttons, fills the fields from the
 * saved account in PlayerInfo, and builds a drop-down of saved accounts. Choosing an account or
 * clicking login writes into shared PlayerInfo state. Login checks the typed text first, then
 * reopens the platform connection and sends credentials from the SendLoginInfo callback. The
 * password field holds a placeholder rather than a saved password, and the remember flag lives in
 * PlayerInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccountLoginPanel : MasterWnd {
    public const string WIN_PATH = "Login/AccountLoginPanel";

    public GameObject m_btLogin;
    public GameObject m_btBack;
    public GameObject m_btRegister;
    public GameObject m_btFastLogin;
    public GameObject m_btRemenber;
    public UIInput m_inputAccount;
    public UIInput m_inputPassword;
    public UISprite m_spRight;
    public UIPopupList m_btDown;

    /// <summary>
    /// Placeholder put in the password field when a stored password exists; SendLoginInfo compares
    /// the field against it to decide whether to send the stored hash.
    /// </summary>
    private const string DEFALT_PASSWORD = "~!@#$%";
    private struct AccountPassword
    {
        /// <summary>
        /// Both values are trimmed with Converter.RealTrim, so the list entries and popup items
        /// hold the trimmed account.
        /// </summary>
        public AccountPassword(string bName, string bPassword)
        {
            strAccount = Converter.RealTrim(bName);
            strPassword = Converter.RealTrim(bPassword);
        }
        public string strAccount;
        public string strPassword;
    }
    /// <summary>
    /// Filled in the same order as the popup items, so OnAccountChange can look an item up by its
    /// account text.
    /// </summary>
    List<AccountPassword> m_accountList = new List<AccountPassword>();
	// Use this for initialization
	void Start () {
        InitLoginScenes.SetVasion(true);

        GlobalMethod.RegistObjectMessage(m_btLogin, gameObject, "ClickLogin", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRegister, gameObject, "ClickRegister", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btFastLogin, gameObject, "ClickFastLogin", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRemenber, gameObject, "ClickRemenber", UIButtonMessage.Trigger.OnClick, true);

        PlayerInfo.m_loginType = E_LoginType.NomalLogin;
        // With no saved account, the remember box starts checked and the password field starts
        // empty.
        if (PlayerInfo.HasSavedAccount())
        {
            m_inputAccount.text = PlayerInfo.m_strAccount;
            if (PlayerInfo.HasSavedPsw())
            {
                SetRemenberAndPassward(true, DEFALT_PASSWORD);
            }
            else
            {
                SetRemenberAndPassward(false);
            }
        }
        else
        {
            SetRemenberAndPassward(true);
        }
        InitPopupList();
	}

    void InitPopupList()
    {
        List<string> popupList = new List<string>();
        foreach(SaveAccountPassword acc in PlayerInfo.m_saveAccountInfo)
        {
            AccountPassword accPassword = new AccountPassword(acc.cUserAccount, acc.cUserPassWord);
            m_accountList.Add(accPassword);
            popupList.Add(accPassword.strAccount);
        }
        m_btDown.onSelectionChange = OnAccountChange;
        m_btDown.items = popupList;
    }
    /// <summary>
    /// Linear search: when two saved entries share an account the first one wins, and an item with
    /// no match changes nothing. On a match, the entry's stored password value becomes
    /// PlayerInfo.m_strPasswordMD5, which SendLoginInfo sends while the placeholder stays in the
    /// field.
    /// </summary>
    void OnAccountChange(string item)
    {
        foreach (AccountPassword a in m_accountList)
        {
            if(item == a.strAccount)
            {
                PlayerInfo.m_strAccount = a.strAccount;
                PlayerInfo.m_strPasswordMD5 = a.strPassword;
                m_inputAccount.text = PlayerInfo.m_strAccount;

                if (PlayerInfo.HasSavedPsw())
                {
                    SetRemenberAndPassward(true, DEFALT_PASSWORD);
                }
                else
                {
                    SetRemenberAndPassward(false);
                }
                return;
            }
        }
    }
    void ClickLogin()
    {
        E_AccountPasswordError eErrorCode;
	    string strAccount = m_inputAccount.text;
	    string strPassword = m_inputPassword.text;
	    // The error code also indexes m_AccountPasswordTip, so every non-OK value needs a matching
	    // tip entry.
	    eErrorCode = PlayerInfo.CheckAccountPassword(strAccount, strPassword);
	    if(eErrorCode != E_AccountPasswordError.eOK)
	    {
	    	Toast.Show(UILabelEx.Get(PlayerInfo.m_AccountPasswordTip[(int)eErrorCode]), null, "DynamicPrefabs/UIToast/Toast");
	    	return;
	    }
        // Any open platform connection is closed before connecting again; credentials go out only
        // from the connect callback.
        PlatformServer.Close();
        PlatformServer.ConnectPlatform(SendLoginInfo);
    }

    void SetRemenberAndPassward(bool bRemenber, string strPassword = "")
    {
        SetRemenber(bRemenber);
        m_inputPassword.text = strPassword;
    }

    void SendLoginInfo()
    {
        // A field still holding the placeholder sends the stored hash unchanged; any other text is
        // treated as typed and is hashed with MD5 first.
        if (m_inputPassword.text == DEFALT_PASSWORD)
        {
            PlatformServer.SendLoginInfo(m_inputAccount.text, PlayerInfo.m_strPasswordMD5);
        }
        else
        {
            PlatformServer.SendLoginInfo(m_inputAccount.text, ToolEncode.GetMd5(m_inputPassword.text));
        }
    }

    void ClickBack()
    {
        StartLoginPanel.BackHere();
    }

    void ClickRegister()
    {
        RegisterPanel.Create();
    }

    void ClickFastLogin()
    {
        PlatformServer.Close();
        PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
    }

    public static void Create()
    {
        // When an SDK is active, the start panel opens instead of this window.
        if (SdkControl.IsValid())
            StartLoginPanel.Create();
        else
            Create(WIN_PATH);
    }

    void ClickRemenber()
    {
        if (PlayerInfo.m_bRemenberPassword)
            SetRemenber(false);
        else
            SetRemenber(true);
    }

    /// <summary>
    /// Keeps PlayerInfo.m_bRemenberPassword and the check sprite in step; ClickRemenber toggles
    /// through here.
    /// </summary>
    void SetRemenber(bool bRemenber)
    {
        PlayerInfo.m_bRemenberPassword = bRemenber;
        m_spRight.gameObject.SetActive(bRemenber);
    }
}
