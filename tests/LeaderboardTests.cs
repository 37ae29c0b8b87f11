/*
 * Drives leaderboard row prefabs and the leaderboard window through the engine loop, then checks
 * what they show and what they send. Row loads a row prefab named after its type, fills it through
 * SetData and steps one frame. Digits reads a rank back from the digit sprites. Rows touches rows
 * to open the float menu, and its items send a view or add-friend request that the test reads off
 * the game server. Tabs switches tabs and checks which list object exists.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using static CMD_GAME;

public class LeaderboardTests
{
    /// <summary>
    /// Row appends the row type's name to this prefix, so each row class has to share its name with
    /// its prefab.
    /// </summary>
    const string DIR = "DynamicPrefabs/UILeaderboard/";

    // as WndLeaderboard fills a list: the row prefab under it, then SetData with the 0-based rank
    static T Row<T>(Action<T> setData) where T : Component
    {
        T row = null;
        // row is only assigned inside the load callback, which also runs setData, so Row returns
        // whatever row holds after the single Step.
        AssetBundleLoader.AddChild(null, DIR + typeof(T).Name, null, go => { row = go.GetComponent<T>(); setData(row); });
        GameFixture.Step();
        return row;
    }

    static string Digits(ArtDigits ad)
    {
        // Each digit is a child sprite, and Substring(4) keeps each name after its first four
        // characters. Rank index 11 therefore reads back as "12".
        return string.Concat(ad.GetComponentsInChildren<UISprite>().Select(sp => sp.spriteName.Substring(4)));
    }

    static GameObject Item(int i) { return GameObject.Find("goTemp/UIFloatMenu/Item" + i); }

    [Fact]
    public void Rows()
    {
        GameServer server = GameFixture.StartGame();
        PlayerInfo.m_dwGameID = 1;
        TownMain.MasterInfo = new CMD_G_MasterData { dwUserID = 1 };
        SocialData.m_Friends.Clear();
        SocialData.m_Friends.Add(3);

        // Ranks are passed 0-based: index 0 shows "1" with badge win_1. Here indices 1 and 2 get
        // win_2 and win_3, while index 11 has its badge hidden.
        LBLevelItem first = Row<LBLevelItem>(r => r.SetData(2, 0, "阿二", 45, 2, 8000, "狼群"));
        Assert.Equal("1", Digits(first.m_adRank));
        Assert.Equal("win_1", first.m_SpBadge.spriteName);
        Assert.Equal(new[] { "[692a00]阿二[-]", "[ffeeac]45[-]", "[692a00]法师[-]", "[692a00]8000[-]", "[692a00]狼群[-]" },
            new[] { first.m_lbNickName.text, first.m_lbLevel.text, first.m_lbClass.text, first.m_lbPower.text, first.m_lbTeamName.text });
        LBPowerItem twelfth = Row<LBPowerItem>(r => r.SetData(3, 11, "小三", 40, 1, 7000, "猛虎"));
        Assert.Equal("12", Digits(twelfth.m_adRank));
        Assert.False(twelfth.m_SpBadge.gameObject.activeSelf);
        LBNameItem named = Row<LBNameItem>(r => r.SetData(4, 2, 9, 3, 30, "小四", 6000, "将军"));
        Assert.Equal(new[] { "win_3", "[692a00]9[-]", "[ffeeac]将军[-]" }, new[] { named.m_SpBadge.spriteName, named.m_lbChain.text, named.m_lbRankName.text });
        LBTeamItem team = Row<LBTeamItem>(r => r.SetData(77, 1, "首领", 5, "狼群", 90000));
        Assert.Equal(new[] { "win_2", "[692a00]首领[-]", "[692a00]5[-]", "[ffeeac]90000[-]" }, new[] { team.m_SpBadge.spriteName, team.m_lbAdmin.text, team.m_lbCount.text, team.m_lbTeamPower.text });
        // User 1 matches both m_dwGameID and MasterInfo.dwUserID, so this row is the player's own.
        LBFlagItem me = Row<LBFlagItem>(r => r.SetData(1, 4, "我", 50, 1, 9000, "狼群"));
        Assert.Equal("5", Digits(me.m_adRank));

        // On the player's own row, and on the row of user 3 (already in m_Friends), the add-friend
        // item (Item1) has its collider off.
        Assert.True(UICamera.Touch(me.gameObject));
        Assert.False(Item(1).GetComponent<Collider>().enabled);
        Assert.True(UICamera.Touch(twelfth.gameObject));
        Assert.False(Item(1).GetComponent<Collider>().enabled);
        Assert.True(UICamera.Touch(first.gameObject));
        Assert.Equal(new[] { "查看", "加为好友" }, new[] { 0, 1 }.Select(i => Item(i).GetComponentInChildren<UILabel>().text).ToArray());
        Assert.True(UICamera.Touch(Item(0)));
        // The view request carries the viewer's id 1 and the touched row's id 2, and the menu is
        // gone once an item is chosen.
        CMD_G_ViewUser view = Converter.Bytes2Struct<CMD_G_ViewUser>(server.WaitFor(MAIN_G_TOP_ENV, SUB_G_TOP_VIEW_USER).Data);
        Assert.Equal(new uint[] { 1, 2 }, new[] { view.dwUserID, view.dwDstUserID });
        Assert.Null(UIFloatMenu.Instance);

        GameFixture.Step();
        Assert.True(UICamera.Touch(first.gameObject));
        Assert.True(UICamera.Touch(Item(1)));
        byte[] friend = server.WaitFor(MAIN_G_FRIEND_EVENT, SUB_G_FRIEND_ADD).Data;
        // The add-friend body holds the nickname as UTF-8 in 32 bytes from offset 4; the zero
        // padding is trimmed before comparing.
        Assert.Equal("阿二", Encoding.UTF8.GetString(friend, 4, 32).TrimEnd('\0'));
    }

    /// <summary>
    /// The current tab's background is "bt_cheng" and the others are "bt_lv", as the assertions
    /// below rely on.
    /// </summary>
    static string Tab(string name) { return GameObject.Find("WndLeaderboard/" + name + "/Background").GetComponent<UISprite>().spriteName; }
    /// <summary>
    /// Only the list for the selected tab exists, so Find returns null for the others.
    /// </summary>
    static bool List(int i) { return GameObject.Find("WndLeaderboard/m_goLists" + i) != null; }

    [Fact]
    public void Tabs()
    {
        GameFixture.Reset();
        WndLeaderboard.Create();
        GameFixture.Step();
        Assert.Equal("bt_cheng", Tab("BtLevel"));
        Assert.Equal(new[] { true, false }, new[] { List(0), List(1) });

        // A float menu is opened first so the test can check that switching tabs closes it.
        UIFloatMenu.Create(Unit.goTemp, null, "win_tangkuang", "bt_lv");
        Assert.True(UICamera.Touch(GameObject.Find("WndLeaderboard/BtPower")));
        Assert.Equal(new[] { "bt_lv", "bt_cheng" }, new[] { Tab("BtLevel"), Tab("BtPower") });
        Assert.Equal(new[] { false, true }, new[] { List(0), List(1) });
        Assert.Null(UIFloatMenu.Instance);

        Assert.True(UICamera.Touch(GameObject.Find("WndLeaderboard/BtTeam")));
        Assert.Equal(new[] { "bt_lv", "bt_cheng" }, new[] { Tab("BtPower"), Tab("BtTeam") });
        Assert.True(List(2));
    }
}
