/*
 * Row widgets for the leaderboard lists, plus the tab buttons that switch between lists. Each row
 * class takes one entry through SetData. SetData turns the zero-based rank into a one-based
 * number, shows a medal sprite for the top three, and writes NGUI colour-tagged text into
 * whichever labels are assigned. The player rows (all classes except LBTeamItem) remember the user
 * id. Clicking one opens or toggles the shared UIFloatMenu, offering "查看" (view) and "加为好友" (add
 * friend); picking an entry sends a view-user request or a friend request for that stored id.
 * LBTabButton keeps one static active tab, swaps background sprites and asks the WndLeaderboard to
 * change tab.
 */
using UnityEngine;
using System;





/// <summary>
/// Row for one player entry; SetData fills it and keeps the user id so later menu actions target
/// this player.
/// </summary>
public class LBNameItem : MonoBehaviour
{
    /// <summary>
    /// Every label is optional; SetData skips any that is left unassigned.
    /// </summary>
    public UILabel m_lbChain; 
    public UILabel m_lbClass; 
    public UILabel m_lbLevel; 
    public UILabel m_lbNickName;
    public UILabel m_lbPower; 
    public UILabel m_lbRankName;
    /// <summary>
    /// Rank digits; the badge is only updated when this is set, because the badge check is nested
    /// inside the m_adRank check.
    /// </summary>
    public ArtDigits m_adRank;
    public UISprite m_SpBadge;
    /// <summary>
    /// Set in SetData and read by CheckPlayeInfo, by the add-friend enable check in OnClick and by
    /// the friend request.
    /// </summary>
    private uint m_iUserId;

    /// <summary>
    /// iRank arrives zero-based. For example, iRank 0 is shown as 1 with badge "win_1", and iRank 5
    /// is shown as 6 with the badge hidden.
    /// </summary>
    public void SetData(uint iUserId, int iRank, int iChain, int iClass,int iLevel, string szNickName,int iPower,string szRankName)
    {
        // Incremented first so both the digits and the badge switch see the one-based rank.
        ++iRank;
        m_iUserId = iUserId;

        if ((null != m_adRank))
        {
            m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
            if (null != m_SpBadge)
            {
                // Ranks 1 to 3 show the badge with sprite "win_" plus the rank; any other rank
                // hides it, so a reused row that drops out of the top three loses its badge.
                switch(iRank)
                {
                    case 1:
                    case 2:
                    case 3:
                        m_SpBadge.gameObject.SetActive(true);
                        m_SpBadge.spriteName = "win_" + iRank.ToString();
                        break;
                    default:
                        m_SpBadge.gameObject.SetActive(false);
                        break;
                }
            }
        }

        if (null != m_lbChain)
        {
            // "[692a00]" opens an NGUI colour tag and "[-]" closes it; the other labels use the
            // same wrapping.
            m_lbChain.text = "[692a00]" + iChain.ToString() + "[-]";
        }

        if (null != m_lbClass)
        {
            // The class id is resolved through ScriptInfo, which fills a G_ClassStatus; its name
            // is trimmed with RealTrim and passed through UILabelEx.Get before display.
            G_ClassStatus pclass = new G_ClassStatus();
            ScriptInfo.GetClassStatus(iClass, ref pclass);
            m_lbClass.text = "[692a00]" + UILabelEx.Get(Converter.RealTrim(ref pclass.strName)) + "[-]";
        }


        if (null != m_lbLevel)
        {
            m_lbLevel.text = "[692a00]" + iLevel.ToString() + "[-]";
        }

        if (null != m_lbNickName)
        {
            // szNickName must not be null, because ToString is called on it and would throw.
            m_lbNickName.text = "[692a00]" + szNickName.ToString() + "[-]";
        }

        if (null != m_lbPower)
        {
            m_lbPower.text = "[692a00]" + iPower.ToString() + "[-]";
        }

        if (null != m_lbRankName)
        {
            // The rank name uses the lighter "[ffeeac]" colour and, unlike the nickname, goes
            // through UILabelEx.Get.
            m_lbRankName.text = "[ffeeac]" + UILabelEx.Get(szRankName.ToString()) + "[-]";
        }


    }


    /// <summary>
    /// Sends a CMD_G_ViewUser with the local master's user id as sender and this row's stored id as
    /// target, serialized to bytes under MAIN_G_TOP_ENV / SUB_G_TOP_VIEW_USER, then closes the
    /// float menu.
    /// </summary>
    void CheckPlayeInfo()
    {
        CMD_G_ViewUser cmd = new CMD_G_ViewUser();
        cmd.dwUserID = TownMain.GetMasterInfo().dwUserID;
        cmd.dwDstUserID = m_iUserId;
        byte[] bytes = Converter.Struct2Bytes(cmd);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
        UIFloatMenu.Close();
    }

    /// <summary>
    /// Three cases: with no menu yet, the UICommon atlas is loaded and the two-entry menu is built
    /// in the callback. If the menu is open on this same row, it is hidden, so a second click
    /// toggles it. Otherwise it is shown. Handler and target are then rebound to this row every
    /// time, so the menu's actions refer to the last clicked row.
    /// </summary>
    void OnClick()
    {
        if (null == UIFloatMenu.Instance)
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, delegate(UIAtlas atlas, UISprite sp)
            {
                UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                UIFloatMenu.Instance.Create(m_lbNickName.font, 25, new string[] { "查看", "加为好友" });
            }
            );
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject) UIFloatMenu.Instance.Hide();
        else UIFloatMenu.Instance.Show();
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;
        // Add friend is enabled only when the row is not the local player (compared with
        // PlayerInfo.m_dwGameID) and is not already a friend.
        if (m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId))
            UIFloatMenu.Instance.EnableItem("加为好友", true);
        else UIFloatMenu.Instance.EnableItem("加为好友", false);

    }

    /// <summary>
    /// The selection is compared with UILabelEx.Get of the same literals used to build the menu.
    /// For add friend, StripSymbols removes the colour tags SetData put around the nickname before
    /// it is sent.
    /// </summary>
    void OnSelectionChange(string item)
    {
        if (UILabelEx.Get("查看") == item)
            CheckPlayeInfo();
        else if (UILabelEx.Get("加为好友") == item) SocialData.SendAddFriend(m_iUserId, NGUITools.StripSymbols(m_lbNickName.text));
    }

}
/// <summary>
/// Level-board row: same rank, badge and menu flow as LBNameItem, with team name instead of chain
/// and rank name.
/// </summary>
public class LBLevelItem : MonoBehaviour
{
    public UILabel m_lbClass;
    public UILabel m_lbLevel;
    public UILabel m_lbNickName;
    public UILabel m_lbPower;
    public UILabel m_lbTeamName;
    public ArtDigits m_adRank;
    public UISprite m_SpBadge;
    private uint m_iUserId;

    /// <summary>
    /// Nickname, level, power and team name all go through UILabelEx.Get here; level is the
    /// highlighted field.
    /// </summary>
    public void SetData(uint iUserId, int iRank, string szNickName,  int iLevel, int iClass, int iPower, string szTeamName)
    {
        ++iRank;
        m_iUserId = iUserId;


        if ((null != m_adRank))
        {
            m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
            if (null != m_SpBadge)
            {
                switch (iRank)
                {
                    case 1:
                    case 2:
                    case 3:
                        m_SpBadge.gameObject.SetActive(true);
                        m_SpBadge.spriteName = "win_" + iRank.ToString();
                        break;
                    default:
                        m_SpBadge.gameObject.SetActive(false);
                        break;
                }
            }
        }

        if (null != m_lbNickName)
        {
            m_lbNickName.text = "[692a00]" + UILabelEx.Get(szNickName) + "[-]";
        }

        if (null != m_lbLevel)
        {
            m_lbLevel.text = "[ffeeac]" + UILabelEx.Get(iLevel.ToString()) + "[-]";
        }

        if (null != m_lbClass)
        {
            G_ClassStatus pclass = new G_ClassStatus();
            ScriptInfo.GetClassStatus(iClass,ref pclass);
            m_lbClass.text = "[692a00]" + UILabelEx.Get(Converter.RealTrim(ref pclass.strName)) + "[-]";
        }


        if (null != m_lbPower)
        {
            m_lbPower.text = "[692a00]" + UILabelEx.Get(iPower.ToString()) + "[-]";
        }

        if (null != m_lbTeamName)
        {
            m_lbTeamName.text = "[692a00]" + UILabelEx.Get(szTeamName) + "[-]";
        }

    }


    /// <summary>
    /// Same view-user request as LBNameItem, targeting this row's stored id.
    /// </summary>
    void CheckPlayeInfo()
    {
        CMD_G_ViewUser cmd = new CMD_G_ViewUser();
        cmd.dwUserID = TownMain.GetMasterInfo().dwUserID;
        cmd.dwDstUserID = m_iUserId;
        byte[] bytes = Converter.Struct2Bytes(cmd);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
        UIFloatMenu.Close();
    }
    /// <summary>
    /// Same open, toggle or show logic, then rebinding the shared menu to this row.
    /// </summary>
    void OnClick()
    {
        if (null == UIFloatMenu.Instance)
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, delegate(UIAtlas atlas, UISprite sp)
            {
                UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                UIFloatMenu.Instance.Create(m_lbNickName.font, 25, new string[] { "查看", "加为好友" });
            }
            );
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject) UIFloatMenu.Instance.Hide();
        else UIFloatMenu.Instance.Show();
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;
        if (m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId))
            UIFloatMenu.Instance.EnableItem("加为好友", true);
        else UIFloatMenu.Instance.EnableItem("加为好友", false);

    }

    /// <summary>
    /// Dispatches the chosen menu entry to a view request or a friend request for m_iUserId.
    /// </summary>
    void OnSelectionChange(string item)
    {
        if (UILabelEx.Get("查看") == item)
            CheckPlayeInfo();
        else if (UILabelEx.Get("加为好友") == item) SocialData.SendAddFriend(m_iUserId, NGUITools.StripSymbols(m_lbNickName.text));
    }
}
/// <summary>
/// Team row: it fills labels only; iTeamId is not stored and there is no click handler, so no float
/// menu opens from it.
/// </summary>
public class LBTeamItem : MonoBehaviour
{
    public UILabel m_lbAdmin;
    public UILabel m_lbCount;
    public UILabel m_lbTeamName;
    public UILabel m_lbTeamPower;
    public ArtDigits m_adRank;
    public UISprite m_SpBadge;

    /// <summary>
    /// Same rank and badge handling as the player rows; szAdmin and szTeamName must be non-null
    /// because ToString is called on them.
    /// </summary>
    public void SetData(uint iTeamId, int iRank, string szAdmin, int iCount ,string szTeamName,int iTeamPower)
    {
        ++iRank;

        if ((null != m_adRank))
        {
            m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
            if (null != m_SpBadge)
            {
                switch (iRank)
                {
                    case 1:
                    case 2:
                    case 3:
                        m_SpBadge.gameObject.SetActive(true);
                        m_SpBadge.spriteName = "win_" + iRank.ToString();
                        break;
                    default:
                        m_SpBadge.gameObject.SetActive(false);
                        break;
                }

            }
        }

        if (null != m_lbAdmin)
        {
            m_lbAdmin.text = "[692a00]" + szAdmin.ToString() + "[-]";
        }

        if (null != m_lbCount)
        {
            m_lbCount.text = "[692a00]" + iCount.ToString() + "[-]";
        }

        if (null != m_lbTeamName)
        {
            m_lbTeamName.text = "[692a00]" + szTeamName.ToString() + "[-]";
        }

        if (null != m_lbTeamPower)
        {
            // Team power is the highlighted field in this row.
            m_lbTeamPower.text = "[ffeeac]" + iTeamPower.ToString() + "[-]";
        }

    }


    void CheckPlayeInfo()
    {
    }
}
/// <summary>
/// Power-board row with the same fields as LBLevelItem, but only the class name goes through
/// UILabelEx.Get.
/// </summary>
public class LBPowerItem : MonoBehaviour
{
    public UILabel m_lbNickName;
    public UILabel m_lbLevel;
    public UILabel m_lbClass;
    public UILabel m_lbPower;
    public UILabel m_lbTeamName;
    public ArtDigits m_adRank;
    public UISprite m_SpBadge;
    private uint m_iUserId;

    

    /// <summary>
    /// The user id is stored before the rank increment; order does not matter, since the two are
    /// independent.
    /// </summary>
    public void SetData(uint iUserId, int iRank, string szNickName, int iLevel, int iClass, int iPower, string szTeamName)
    {
        m_iUserId = iUserId;
        ++iRank;
        if (null != m_adRank)
        {
            m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
            if (null != m_SpBadge)
            {
                switch (iRank)
                {
                    case 1:
                    case 2:
                    case 3:
                        m_SpBadge.gameObject.SetActive(true);
                        m_SpBadge.spriteName = "win_" + iRank.ToString();
                        break;
                    default:
                        m_SpBadge.gameObject.SetActive(false);
                        break;
                }
            }
        }

        if (null != m_lbNickName)
        {
            // Nickname and team name are written raw; a null string concatenates as empty here,
            // because no ToString call is made.
            m_lbNickName.text = "[692a00]" + szNickName + "[-]";
        }

        if (null != m_lbLevel)
        {
            m_lbLevel.text = "[692a00]" + iLevel.ToString() + "[-]";
        }

        if (null != m_lbClass)
        {
            G_ClassStatus pclass = new G_ClassStatus();
            ScriptInfo.GetClassStatus(iClass, ref pclass);
            m_lbClass.text = "[692a00]" + UILabelEx.Get(Converter.RealTrim(ref pclass.strName)) + "[-]";
        }

        if (null != m_lbPower)
        {
            // Power is the highlighted field in this row.
            m_lbPower.text = "[ffeeac]" + iPower.ToString() + "[-]";
        }

        if (null != m_lbTeamName)
        {
            m_lbTeamName.text = "[692a00]" + szTeamName + "[-]";
        }

    }

    /// <summary>
    /// Same view-user request, addressed to this row's stored id.
    /// </summary>
    void CheckPlayeInfo()
    {
        CMD_G_ViewUser cmd = new CMD_G_ViewUser();
        cmd.dwUserID = TownMain.GetMasterInfo().dwUserID;
        cmd.dwDstUserID = m_iUserId;
        byte[] bytes = Converter.Struct2Bytes(cmd);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
        UIFloatMenu.Close();
    }
    /// <summary>
    /// Same toggle logic; the add-friend entry is re-enabled or disabled on each click for this
    /// row's player.
    /// </summary>
    void OnClick()
    {
        if (null == UIFloatMenu.Instance)
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, delegate(UIAtlas atlas, UISprite sp)
            {
                UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                UIFloatMenu.Instance.Create(m_lbNickName.font, 25, new string[] { "查看", "加为好友" });
            }
            );
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject) UIFloatMenu.Instance.Hide();
        else UIFloatMenu.Instance.Show();
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;
        if (m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId))
            UIFloatMenu.Instance.EnableItem("加为好友", true);
        else UIFloatMenu.Instance.EnableItem("加为好友", false);

    }

    void OnSelectionChange(string item)
    {
        if (UILabelEx.Get("查看") == item)
            CheckPlayeInfo();
        else if (UILabelEx.Get("加为好友") == item) SocialData.SendAddFriend(m_iUserId, NGUITools.StripSymbols(m_lbNickName.text));
    }
}
/// <summary>
/// Row layout identical to LBPowerItem, with its own copies of the click and menu handlers.
/// </summary>
public class LBFlagItem : MonoBehaviour
{
    public UILabel m_lbNickName;
    public UILabel m_lbLevel;
    public UILabel m_lbClass;
    public UILabel m_lbPower;
    public UILabel m_lbTeamName;
    public ArtDigits m_adRank;
    public UISprite m_SpBadge;
    private uint m_iUserId;


    /// <summary>
    /// Rank shift and badge rule as in the other rows; iRank 2 displays 3 with badge "win_3".
    /// </summary>
    public void SetData(uint iUserId, int iRank, string szNickName, int iLevel, int iClass, int iPower, string szTeamName)
    {
        ++iRank;
        m_iUserId = iUserId;
        if (null != m_adRank)
        {
            m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
            if (null != m_SpBadge)
            {
                switch (iRank)
                {
                    case 1:
                    case 2:
                    case 3:
                        m_SpBadge.gameObject.SetActive(true);
                        m_SpBadge.spriteName = "win_" + iRank.ToString();
                        break;
                    default:
                        m_SpBadge.gameObject.SetActive(false);
                        break;
                }
            }
        }

        if (null != m_lbNickName)
        {
            m_lbNickName.text = "[692a00]" + szNickName + "[-]";
        }

        if (null != m_lbLevel)
        {
            m_lbLevel.text = "[692a00]" + iLevel.ToString() + "[-]";
        }

        if (null != m_lbClass)
        {
            G_ClassStatus pclass = new G_ClassStatus();
            ScriptInfo.GetClassStatus(iClass, ref pclass);
            m_lbClass.text = "[692a00]" + UILabelEx.Get(Converter.RealTrim(ref pclass.strName)) + "[-]";
        }

        if (null != m_lbPower)
        {
            // Power is the highlighted field here too.
            m_lbPower.text = "[ffeeac]" + iPower.ToString() + "[-]";
        }

        if (null != m_lbTeamName)
        {
            m_lbTeamName.text = "[692a00]" + szTeamName + "[-]";
        }

    }

    /// <summary>
    /// Same view-user request for the stored id.
    /// </summary>
    void CheckPlayeInfo()
    {
        CMD_G_ViewUser cmd = new CMD_G_ViewUser();
        cmd.dwUserID = TownMain.GetMasterInfo().dwUserID;
        cmd.dwDstUserID = m_iUserId;
        byte[] bytes = Converter.Struct2Bytes(cmd);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
        UIFloatMenu.Close();
    }
    /// <summary>
    /// Same open, toggle or show flow against the shared UIFloatMenu.
    /// </summary>
    void OnClick()
    {
        if (null == UIFloatMenu.Instance)
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, delegate(UIAtlas atlas, UISprite sp)
            {
                UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                UIFloatMenu.Instance.Create(m_lbNickName.font, 25, new string[] { "查看", "加为好友" });
            }
            );
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject) UIFloatMenu.Instance.Hide();
        else UIFloatMenu.Instance.Show();
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;
        if (m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId))
            UIFloatMenu.Instance.EnableItem("加为好友", true);
        else UIFloatMenu.Instance.EnableItem("加为好友", false);

    }

    /// <summary>
    /// Dispatches view or add friend for this row's player.
    /// </summary>
    void OnSelectionChange(string item)
    {
        if (UILabelEx.Get("查看") == item)
            CheckPlayeInfo();
        else if (UILabelEx.Get("加为好友") == item) SocialData.SendAddFriend(m_iUserId, NGUITools.StripSymbols(m_lbNickName.text));
    }
}
/// <summary>
/// Tab button that highlights itself and tells WndLeaderboard which board to show.
/// </summary>
public class LBTabButton : MonoBehaviour
{
    public WndLeaderboard.EActiveLeaderboard m_Tab;
    public WndLeaderboard m_Window;
    /// <summary>
    /// Static, so shared by all tab buttons and kept across window instances; it marks the single
    /// highlighted tab.
    /// </summary>
    private static LBTabButton m_Active = null;

    /// <summary>
    /// The first button named "BtLevel" to start claims the active slot when none is set and turns
    /// its background "bt_cheng"; every other button keeps its sprite.
    /// </summary>
    void Start()
    {
        if ((null == m_Active) && ("BtLevel" == name))
        {
            m_Active = this;
            transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_cheng";
        }
    }
    /// <summary>
    /// Ignored when m_Window is unassigned. Otherwise the previous tab reverts to "bt_lv", this one
    /// becomes "bt_cheng", the window changes tab and any float menu is closed so it does not
    /// linger over another board.
    /// </summary>
    void OnClick()
    {
        if(null != m_Window)
        {
            if (null == m_Active)
            {
                m_Active = this;
            }
            else
            {
                // Clicking the tab that is already active resets it and then re-highlights it at
                // once, and ChangeTab still runs.
                m_Active.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_lv";
                m_Active = this;
            }
            transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_cheng";
            m_Window.ChangeTab(m_Tab);
            UIFloatMenu.Close();
        }
    }
}
