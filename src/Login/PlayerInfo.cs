/*
 * Static login state, backed by three PlayerPrefs keys: a saved-account list, a fast-login key and
 * a bind flag. The account list is one string with one account per line and a tab between the
 * account and its password hash, most recent first. LoadAllInfo parses that string and
 * SavePlayerInfo1 rewrites it whole. The two CheckAccountPassword overloads return
 * E_AccountPasswordError codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerInfo
{
    const string KEY_ACCOUNTS = "SaveAccounts";
    const string KEY_FAST_LOGIN = "FastLoginKey";
    const string KEY_FAST_BINDED = "FastLoginBinded";
    const int MIN_ACCOUNT = 4;
    const int MIN_PASSWORD = 6;

    public static bool m_bChangeServer = false;
    public static bool m_bChangeAccount = false;
    public static E_LoginType m_loginType = E_LoginType.NomalLogin;
    public static string m_strAccount = string.Empty;
    public static string m_strPasswordMD5 = string.Empty;
    public static bool m_bRemenberPassword = true;
    public static List<SaveAccountPassword> m_saveAccountInfo = new List<SaveAccountPassword>();
    public static CMD_P_Validate m_validate;
    public static uint m_dwGameID = 0;
    /// <summary>
    /// One entry per E_AccountPasswordError member in declaration order, the first one empty.
    /// </summary>
    public static string[] m_AccountPasswordTip = new string[] { "", "账号长度不能少于4位", "账号只能包含字母和数字", "密码长度不能少于6位", "两次输入的密码不一致" };

    public static void LoadAllInfo()
    {
        m_saveAccountInfo.Clear();
        // Blank lines are dropped, and a line with no tab gets an empty password.
        foreach (string line in PlayerPrefs.GetString(KEY_ACCOUNTS, string.Empty).Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] items = line.Split('\t');
            SaveAccountPassword acc = new SaveAccountPassword();
            acc.cUserAccount = items[0];
            acc.cUserPassWord = items.Length > 1 ? items[1] : string.Empty;
            m_saveAccountInfo.Add(acc);
        }
        // When changing server the current account is kept; otherwise the first saved entry, the
        // most recent, becomes current.
        if (m_bChangeServer)
            return;
        m_strAccount = HasSavedAccount() ? m_saveAccountInfo[0].cUserAccount : string.Empty;
        m_strPasswordMD5 = HasSavedAccount() ? m_saveAccountInfo[0].cUserPassWord : string.Empty;
    }

    public static bool HasSavedAccount()
    {
        return m_saveAccountInfo.Count > 0;
    }

    public static bool HasSavedPsw()
    {
        return !string.IsNullOrEmpty(m_strPasswordMD5);
    }

    /// <summary>
    /// Checks account length, then account characters, then password length, and returns the first
    /// failure. For example, "ab1" fails on length (3 &lt; 4), and "abc_1" fails on characters
    /// because '_' is not a letter or digit.
    /// </summary>
    public static E_AccountPasswordError CheckAccountPassword(string strAccount, string strPassword)
    {
        if (strAccount.Length < MIN_ACCOUNT)
            return E_AccountPasswordError.eErrorAccountLeast;
        foreach (char c in strAccount)
        {
            // The c > 0x7F test rejects non-ASCII letters, such as Chinese, that
            // char.IsLetterOrDigit would accept.
            if (c > 0x7F || !char.IsLetterOrDigit(c))
                return E_AccountPasswordError.eErrorSymbol;
        }
        if (strPassword.Length < MIN_PASSWORD)
            return E_AccountPasswordError.eErrorPasswordLeast;
        return E_AccountPasswordError.eOK;
    }

    public static E_AccountPasswordError CheckAccountPassword(string strAccount, string strPassword1, string strPassword2)
    {
        E_AccountPasswordError error = CheckAccountPassword(strAccount, strPassword1);
        // The match check runs only after the single-password checks pass, so their errors take
        // precedence.
        if (error == E_AccountPasswordError.eOK && strPassword1 != strPassword2)
            return E_AccountPasswordError.eErrorPassword2AndPassword1Discrepancy;
        return error;
    }

    public static E_FastLoginState GetFastLoginState()
    {
        // Any non-zero stored value counts as bound; a missing key defaults to 0, which means
        // unbound.
        return PlayerPrefs.GetInt(KEY_FAST_BINDED, 0) != 0 ? E_FastLoginState.eBinded : E_FastLoginState.eUnBind;
    }

    public static void SetFastLoginBinded()
    {
        PlayerPrefs.SetInt(KEY_FAST_BINDED, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The first call creates a GUID key of 32 hex digits and saves it, so later fast logins reuse
    /// that account. strDst is always the lowercase MD5 hex of the key.
    /// </summary>
    public static void CreateFastLoginInfo(ref string strSrc, ref string strDst)
    {
        strSrc = PlayerPrefs.GetString(KEY_FAST_LOGIN, string.Empty);
        if (strSrc == string.Empty)
        {
            strSrc = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(KEY_FAST_LOGIN, strSrc);
            PlayerPrefs.Save();
        }
        strDst = ToolEncode.GetMd5(strSrc);
    }

    /// <summary>
    /// bMd5 says whether strPassword is already hashed. Removing the account before inserting it at
    /// index 0 keeps one entry per account and moves it to the front. When bRemenber is false the
    /// saved password is empty, so after LoadAllInfo HasSavedPsw returns false.
    /// </summary>
    public static void SavePlayerInfo1(string strAccount, string strPassword, bool bMd5, bool bRemenber)
    {
        m_strAccount = strAccount;
        m_strPasswordMD5 = bMd5 ? strPassword : ToolEncode.GetMd5(strPassword);
        m_saveAccountInfo.RemoveAll(a => a.cUserAccount == strAccount);
        SaveAccountPassword acc = new SaveAccountPassword();
        acc.cUserAccount = strAccount;
        acc.cUserPassWord = bRemenber ? m_strPasswordMD5 : string.Empty;
        m_saveAccountInfo.Insert(0, acc);
        List<string> lines = new List<string>();
        foreach (SaveAccountPassword a in m_saveAccountInfo)
            lines.Add(a.cUserAccount + "\t" + a.cUserPassWord);
        PlayerPrefs.SetString(KEY_ACCOUNTS, string.Join("\n", lines));
        PlayerPrefs.Save();
    }
}
