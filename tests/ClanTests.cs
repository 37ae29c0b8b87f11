/*
 * Exercises fight-team rows and menus. Start builds clan 77, led by player 1 with elites 1 and 2
 * and a friend list holding user 3. Member and Science write records into the shared data stores,
 * and Row instantiates a row prefab and runs its Init the way the clan window does. Tests then
 * read label texts by child path, touch rows and float-menu items through UICamera, and decode the
 * struct the client sent with Got. Pop-ups are checked through the message box and the toast, and
 * NextToast dequeues the current toast so a later one can be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using static CMD_GAME;

public class ClanTests
{
    /// <summary>
    /// The scripted server for the current test. Got reads packets from it.
    /// </summary>
    static GameServer S;

    static void Start(int ftGrade = 2)
    {
        S = GameFixture.StartGame();
        PlayerInfo.m_dwGameID = 1;
        // Grade 20 clears the level-10 join requirement checked in RecruitRow.
        TownMain.MasterInfo = new CMD_G_MasterData { dwUserID = 1, iGrade = 20 };
        SocialData.m_Friends.Clear();
        // Only user 3 is a friend, so "add friend" stays enabled for members 2 and 4.
        SocialData.m_Friends.Add(3);
        ClanData.MyData = new ClanData(77);
        // The boss UID equals the game ID, which is what makes the leader-only menu items appear.
        // ftGrade sets the clan grade that gates science upgrades.
        ClanData.MyData.SetData((int)DATA_FIGHTTEAM.FIGHTTEAM_BASE, new CMD_G_FightTeamBase { dwFTID = 77, dwBossUID = 1, dwElite = new uint[] { 1, 2, 0, 0 }, iGrade = ftGrade });
    }

    static CMD_G_FightTeamMember Member(uint id, string name, int status, int type = 6)
    {
        // The last exit is 7300 seconds ago. 7300 / 3600 is just over 2, which the offline row is
        // expected to show as "2小时前".
        int exit = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 7300;
        // A contribution of 250000 is expected to display as "25万", since 万 is 10,000.
        CMD_G_FightTeamMember m = new CMD_G_FightTeamMember { dwUserID = id, dwFTID = 77, cNickName = name, iOccupation = 2, iGrade = 30, iRank = 2, iFightingPower = 1200, iContributeGross = 250000, iStatus = status, iLastExitTime = exit };
        // The record is stored under (type, id) before Init reads it. Type 6 holds members;
        // RequestRow passes 9 for applicants.
        ClanData.MyData[type, id] = m;
        return m;
    }

    // as the clan window: AddChild of the row's PATH, then its Init with the store and the record
    static T Row<T>(string path, Action<T> init) where T : Component
    {
        T row = null;
        // Row stays null until the load callback runs. The Step below lets it run, so a row that
        // fails to load returns null.
        AssetBundleLoader.AddChild(null, path, null, go => { row = go.GetComponent<T>(); init(row); });
        GameFixture.Step();
        return row;
    }

    /// <summary>
    /// Throws if a path is missing, which makes a renamed child fail the test.
    /// </summary>
    static string[] Ls(Component c, params string[] paths) { return paths.Select(p => c.transform.Find(p).GetComponent<UILabel>().text).ToArray(); }
    static GameObject Item(int i) { return GameObject.Find("goTemp/UIFloatMenu/Item" + i); }
    /// <summary>
    /// A menu item counts as enabled when its collider is enabled, because a disabled collider
    /// cannot be touched.
    /// </summary>
    static bool Enabled(int i) { return Item(i).GetComponent<Collider>().enabled; }
    static bool MenuOpen { get { return UIFloatMenu.Instance != null && UIFloatMenu.Instance.IsOpen; } }
    static void Touch(Component c, string path = null) { Assert.True(UICamera.Touch(path == null ? c.gameObject : c.transform.Find(path).gameObject)); }
    static void Pick(int i) { Assert.True(UICamera.Touch(Item(i))); }
    static T Got<T>(CMD_GAME sub, CMD_GAME main = MAIN_G_FIGHTTEAM_EVENT) where T : struct { return Converter.Bytes2Struct<T>(S.WaitFor(main, sub).Data); }
    static string Toast() { return GameFixture.Text("Toast/m_lbText"); }

    static void Confirm(string text)
    {
        // Checks the prompt text before pressing OK. The Step lets the confirmed action send its
        // packet.
        Assert.Equal(text, GameFixture.Text("MessageBox/m_lbText"));
        Assert.True(UICamera.Touch(GameObject.Find("MessageBox/m_btOK")));
        GameFixture.Step();
    }

    [Fact]
    public void MemberRow()
    {
        Start();
        ClanMemberEntry me = Row<ClanMemberEntry>(ClanMemberEntry.PATH, r => r.Init(ClanData.MyData, Member(1, "首领", 3)));
        ClanMemberEntry elite = Row<ClanMemberEntry>(ClanMemberEntry.PATH, r => r.Init(ClanData.MyData, Member(2, "阿二", 0)));
        Assert.Equal(new[] { "首领", "守", "30", "1200", "25万", "120%", "在线" }, Ls(me, "lbName", "lbStay", "lbLevel", "lbPower", "lbDanote", "lbIncome", "lbStatus"));
        // Members 1 and 2 are both in the elite list, but the status values 3 and 0 are expected
        // to show different stay labels and income rates.
        Assert.Equal(new[] { "闲", "110%", "2小时前" }, Ls(elite, "lbStay", "lbIncome", "lbStatus"));
        // An offline member's whole row is expected to be grey.
        Assert.All(elite.GetComponentsInChildren<UILabel>(), lb => Assert.Equal(Color.grey, lb.color));

        Touch(me);
        // Item 1 is "add friend", which is disabled on one's own row.
        Assert.False(Enabled(1));
        Touch(elite);
        Assert.True(Enabled(1));
        Pick(0);
        Assert.False(MenuOpen);
        // Viewing a member closes the menu and sends a view request for that member to
        // MAIN_G_TOP_ENV.
        Assert.Equal(2u, Got<CMD_G_ViewUser>(SUB_G_TOP_VIEW_USER, MAIN_G_TOP_ENV).dwDstUserID);
        Touch(elite);
        Pick(1);
        byte[] friend = S.WaitFor(MAIN_G_FRIEND_EVENT, SUB_G_FRIEND_ADD).Data;
        // Bytes 4–9 of the friend request are the name: "阿二" is 2 characters × 3 UTF-8 bytes,
        // after a 4-byte leading field.
        Assert.Equal("阿二", Encoding.UTF8.GetString(friend, 4, 6));

        Touch(elite);
        // Dragging the row or touching any other object closes the open menu.
        elite.SendMessage("OnDrag", Vector2.zero);
        Assert.False(MenuOpen);
        Touch(elite);
        Assert.True(UICamera.Touch(new GameObject("Ground")));
        Assert.False(MenuOpen);
    }

    [Fact]
    public void MemberDutyRowAndLeaderMenu()
    {
        Start();
        ClanWndView.Create();
        ClanMemberDEntry me = Row<ClanMemberDEntry>(ClanMemberDEntry.PATH, r => r.Init(ClanData.MyData, Member(1, "首领", 3)));
        ClanMemberDEntry elite = Row<ClanMemberDEntry>(ClanMemberDEntry.PATH, r => r.Init(ClanData.MyData, Member(2, "阿二", 2)));
        ClanMemberDEntry plain = Row<ClanMemberDEntry>(ClanMemberDEntry.PATH, r => r.Init(ClanData.MyData, Member(4, "小四", 2)));
        Assert.Equal(new[] { "队长", "出战", "法师", "30", "1200", "25万", "守" }, Ls(me, "lbPost", "lbStatus", "lbClass", "lbLevel", "lbPower", "lbDanote", "lbStay"));
        Assert.Equal(new[] { "精英", "出战", "闲" }, Ls(elite, "lbPost", "lbStatus", "lbStay"));
        Assert.Equal(new[] { "普通", "空闲" }, Ls(plain, "lbPost", "lbStatus"));

        Touch(me);
        // The leader sees four items on their own row, but only "view" is enabled.
        Assert.Equal(new[] { "查看", "加为好友", "转让首领", "逐出战队" }, new[] { 0, 1, 2, 3 }.Select(i => Item(i).GetComponentInChildren<UILabel>().text).ToArray());
        Assert.Equal(new[] { true, false, false, false }, new[] { 0, 1, 2, 3 }.Select(Enabled).ToArray());
        Touch(elite);
        Pick(2);
        Confirm("是否将首领转让给阿二？");
        CMD_G_FightTeamMember_Transfer t = Got<CMD_G_FightTeamMember_Transfer>(SUB_G_FIGHTTEAM_TRANSFER);
        // The transfer carries the sender, the clan and the new leader, in that order.
        Assert.Equal(new uint[] { 1, 77, 2 }, new[] { t.dwUserID, t.dwFTID, t.dwPlayerID });
        Touch(plain);
        Pick(3);
        Confirm("是否将小四逐出战队？");
        Assert.Equal(4u, Got<CMD_G_FightTeamMember_Fire>(SUB_G_FIGHTTEAM_FIRE).dwPlayerID);

        // With game ID 2, the viewer is not the boss. A fresh window then gives a menu with no
        // item 2, and "add friend" on the leader's row becomes enabled.
        PlayerInfo.m_dwGameID = 2; // not the leader: no leader items
        ClanWndView.Create();
        GameFixture.Step();
        Touch(me);
        Assert.Null(Item(2));
        Assert.True(Enabled(1));
    }

    [Fact]
    public void InviteRow()
    {
        Start();
        ClientData friends = new ClientData();
        Func<uint, int, ClanMemberInviteEntry> row = (id, status) => Row<ClanMemberInviteEntry>(ClanMemberInviteEntry.PATH, r =>
        {
            // Status 2 is expected to show as online, 6 as already invited, and 0 as offline.
            friends[11, id] = new CMD_G_PlayerData { dwPlayerID = id, cF_NickName = "小" + id, iF_Occupation = 1, iF_Grade = 25, iF_FightingPower = 900, iF_Status = status };
            r.Init(friends, 11, (CMD_G_PlayerData)friends[11, id]);
        });
        ClanMemberInviteEntry online = row(5, 2), invited = row(6, 6), offline = row(7, 0);
        Assert.Equal(new[] { "小5", "25", "战士", "900", "邀" }, Ls(online, "lbName", "lbLevel", "lbClass", "lbPower", "btnCtrl/Label"));
        Assert.Equal(new[] { "已邀" }, Ls(invited, "btnCtrl/Label"));
        Assert.Equal("bt_hui", invited.btnCtrl.target.spriteName);
        // An invited row's button is greyed, and touching it reports failure.
        Assert.False(UICamera.Touch(invited.btnCtrl.gameObject));
        Assert.Equal(Color.grey, offline.lbName.color);
        Assert.NotEqual(Color.grey, online.lbName.color);

        Touch(online, "btnCtrl");
        CMD_G_FightTeamMember_ARG arg = Got<CMD_G_FightTeamMember_ARG>(SUB_G_FIGHTTEAM_INVITE);
        // The invite carries the sender, the clan, and the friend's ID and name.
        Assert.Equal(new object[] { 1u, 77u, 5u, "小5" }, new object[] { arg.dwUserID, arg.dwFTID, arg.dwPlayerID, arg.cNickName });
    }

    [Fact]
    public void RequestRow()
    {
        Start();
        ClanMemberRequestEntry row = Row<ClanMemberRequestEntry>(ClanMemberRequestEntry.PATH, r => r.Init(ClanData.MyData, Member(8, "小八", 2, 9)));
        // The applicant record is stored under type 9, the applicant store, not the member store.
        Assert.Equal(new[] { "小八", "30", "法师", "队长", "1200" }, Ls(row, "lbName", "lbLevel", "lbClass", "lbRank", "lbPower"));
        Touch(row, "btnAgree");
        CMD_G_FightTeam_Employ e = Got<CMD_G_FightTeam_Employ>(SUB_G_FIGHTTEAM_EMPLOY);
        Assert.Equal(new uint[] { 1, 77, 8 }, new[] { e.dwUserID, e.dwFTID, e.dwPlayerID });
        Touch(row, "btnDisagree");
        Assert.Equal(8u, Got<CMD_G_FightTeam_Disagree>(SUB_G_FIGHTTEAM_DISAGREE).dwPlayerID);
        Touch(row);
        Pick(0);
        Assert.Equal(8u, Got<CMD_G_ViewUser>(SUB_G_TOP_VIEW_USER, MAIN_G_TOP_ENV).dwDstUserID);
    }

    [Fact]
    public void RecruitRow()
    {
        Start();
        // With no clan of one's own, joining is allowed.
        ClanData.MyData = null;
        ClientData list = new ClientData();
        Func<uint, string, int, ClanRecruitEntry> row = (id, name, isNew) => Row<ClanRecruitEntry>(ClanRecruitEntry.PATH, r =>
        {
            // iNew and iIcon both use isNew. A value of 1 is expected to show a greeting in place
            // of the recruit text and an already-applied button.
            list[4, id] = new CMD_G_FightTeamRecruit { dwFTID = id, cFightTeamName = name, iCount = 4, iTop = 3, iNew = isNew, cRecruit = "招募勇士", iIcon = isNew };
            r.Init(list, (CMD_G_FightTeamRecruit)list[4, id]);
        });
        ClanRecruitEntry old = row(30, "猛虎", 0), young = row(31, "雄鹰", 1);
        Assert.Equal(new[] { "猛", "猛虎", "人数：4/6", "排名：3", "招募勇士" }, Ls(old, "lbFlag", "lbName", "lbMember", "lbRank", "lbRecruitInfo"));
        Assert.Equal(new[] { "欢迎来到部落！", "已申请" }, Ls(young, "lbRecruitInfo", "btnJoin/Label"));
        Assert.False(UICamera.Touch(young.btnJoin.gameObject));
        List<ClanRecruitEntry> rows = new List<ClanRecruitEntry> { young, old };
        // Sorting puts the row with iNew 0 ahead of the one with iNew 1.
        rows.Sort();
        Assert.Same(old, rows[0]);

        Touch(old);
        Assert.Equal("猛虎", GameFixture.Text("goTemp/ClanTip/lbName"));
        TownMain.MasterInfo.iGrade = 5;
        Touch(old, "btnJoin");
        // Below grade 10, joining shows a toast and sends nothing.
        Assert.Equal("需要领主等级达到10", Toast());
        TownMain.MasterInfo.iGrade = 20;
        Touch(old, "btnJoin");
        CMD_G_FightTeam_ARG join = Got<CMD_G_FightTeam_ARG>(SUB_G_FIGHTTEAM_JOIN);
        Assert.Equal(new object[] { 1u, 30u, "猛虎" }, new object[] { join.dwUserID, join.dwFTID, join.cFightTeamName });

        ClanData.MyData = new ClanData(77);
        ClanRecruitEntry member = row(32, "黑豹", 0);
        // Once a clan exists, every join button is grey and touching it shows a toast.
        Assert.Equal("bt_hui", member.btnJoin.target.spriteName);
        NextToast();
        Touch(member, "btnJoin");
        Assert.Equal("你已经在一个战队中了", Toast());
    }

    /// <summary>
    /// Removes the toast on screen and steps, so the next Toast() reads the newest message.
    /// </summary>
    static void NextToast() { global::Toast.Dequeue(); GameFixture.Step(); }

    static ClanScience Science(int id, int grade)
    {
        // Science level records live in PlayerData.MyData under type 24, keyed by science ID, and
        // Init(id) reads them from there.
        PlayerData.MyData[24, id] = new NumberScience { iScienceID = id, iScienceGrade = grade };
        return Row<ClanScience>(ClanScience.PATH, r => r.Init(id));
    }

    [Fact]
    public void ScienceRow()
    {
        Start();
        ClanScience defence = Science(1, 1);
        // The value text shows the level and a bracketed number, then the bonus. Science 2 is
        // expected as a percentage and science 3 as a flat 200.
        Assert.Equal(new[] { "坚韧", "提高全体士兵防御", "[692a00]LV1[-](2)\n+10" }, Ls(defence, "lbName", "lbdes", "lbValue"));
        Assert.Equal("ico_def", defence.spIcon.spriteName);
        Touch(defence, "btnUp");
        // The upgrade dialog shows the step from the current level to the next, and its OK sends a
        // bless request with the science ID.
        Assert.Equal("LV1 → LV2", GameFixture.Text("goTemp/ClanDlgBless/lbLevel"));
        GameFixture.Step();
        Assert.True(UICamera.Touch(GameObject.Find("goTemp/ClanDlgBless/btnOk")));
        Assert.Equal(1, Got<CMD_G_FightTeamBless>(SUB_G_FIGHTTEAM_BLESS).iBlessID);
        Assert.Equal(new[] { "[692a00]LV2[-](1)\n+10%" }, Ls(Science(2, 2), "lbValue"));
        Assert.Equal(new[] { "[692a00]LV2[-](3)\n+200" }, Ls(Science(3, 2), "lbValue"));
    }

    [Fact]
    public void StatusBits()
    {
        // Each bit index reads that bit of the value. 5 is binary 101, so bits 0 and 2 are set and
        // bits 1 and 3 are not.
        Assert.Equal(new[] { true, false, true, false }, new[] { 0, 1, 2, 3 }.Select(bit => ClientData.GetStatus(bit, 5)).ToArray());
        // 2 is binary 10, so bit 1 is set.
        Assert.True(ClientData.GetStatus(1, 2));
    }

    [Fact]
    public void ScienceLimitAndCap()
    {
        // Clan grade 1, so science 2 is locked and science 1 cannot go past its current level.
        Start(1);
        ClanScience locked = Science(2, 0), low = Science(1, 1);
        Assert.Equal(new[] { "[FF0000]需要战队\n等级2[-]", "[692a00]LV1[-](1)\n+10" }, new[] { locked.lbValue.text, low.lbValue.text });
        Assert.Equal("bt_hui", locked.btnUp.target.spriteName);
        Touch(low, "btnUp");
        // With the clan grade too low, upgrading shows a toast instead of the bless dialog.
        Assert.Equal("需要提升战队等级才可以升级该科技。", Toast());
        NextToast();
        ClanScience max = Science(1, 5);
        Assert.Equal("[692a00]LV5[-](1)\n+150", max.lbValue.text);
        Touch(max, "btnUp");
        // At level 5, the cap, the button gives a toast and the dialog is never created.
        Assert.Equal("科技已达到等级上限", Toast());
        Assert.Null(GameObject.Find("goTemp/ClanDlgBless"));
    }
}
