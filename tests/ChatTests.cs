using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using static CMD_GAME;
using static ChatChannelType;

public class ChatTests
{
    /// <summary>
    /// Set by StartChat. Push sends through it, and Say reads the packets the client sent back from
    /// its Received list.
    /// </summary>
    static GameServer server;

    // the game entered as EnterGame does, the master "我自己" (id 7)
    static void StartChat()
    {
        server = GameFixture.StartGame();
        // The game ID and the master's user ID are both 7, so outgoing packets carry the header
        // Pack(7, "我自己", ...) that the tests compare against.
        PlayerInfo.m_dwGameID = 7;
        TownMain.MasterInfo = new CMD_G_MasterData { dwUserID = 7, cNickName = "我自己" };
        // Channel ALL with the WORLD shortcut makes a plain Say go out as SUB_G_WORLD_CHAT.
        MasterChat.channelType = ALL;
        MasterChat.shortCutType = ChatShortCutType.WORLD;
        CityMain.SetLogined(true);
        // Cleared so that ReceivingChatAndNotices can wait for exactly two notices.
        NoticeShow.m_listNotice.Clear();
    }

    static System.Collections.Generic.List<WholeChat> W => ChatInput.wholeChat;

    static MasterChat OpenChat()
    {
        // The window exists only after a step, so GetInstance would not find it without the Step.
        MasterChat.Create();
        GameFixture.Step();
        return MasterWnd.GetInstance<MasterChat>();
    }

    static string Shown(MasterChat chat) => chat.m_textList.textLabel.text;

    /// <summary>
    /// Throws on an empty list, so it is only called after something has added a line.
    /// </summary>
    static string Last() => W[W.Count - 1].chatTxt;

    /// <summary>
    /// Each int becomes 4 bytes in machine byte order, so I(5, 30) is 8 bytes.
    /// </summary>
    static byte[] I(params int[] v) => v.SelectMany(BitConverter.GetBytes).ToArray();

    /// <summary>
    /// Pads with size zero bytes, then keeps the first size bytes. For example, "我自己" is 9 UTF-8
    /// bytes followed by 23 zeros to make 32. A longer name is cut at size bytes, even
    /// mid-character.
    /// </summary>
    static byte[] Str(string text, int size) => Encoding.UTF8.GetBytes(text).Concat(new byte[size]).Take(size).ToArray();

    // the chat layouts: id, name(32)[, aim id, aim name(32)], text
    static byte[] Pack(int id, string name, string text, int aimID = 0, string aim = null)
    {
        // The header is 4 + 32 = 36 bytes, or 36 + 4 + 32 = 72 with a target. These are the
        // offsets Say skips to reach the text.
        byte[] head = I(id).Concat(Str(name, 32)).ToArray();
        if (aim != null)
            head = head.Concat(I(aimID)).Concat(Str(aim, 32)).ToArray();
        return head.Concat(Encoding.UTF8.GetBytes(text)).ToArray();
    }

    static void Push(CMD_GAME main, CMD_GAME sub, byte[] data)
    {
        // The count is taken before sending, so any new line ends the wait. There is no assertion:
        // if no line arrives, the wait stops after 40 steps and the caller's next check fails.
        int count = W.Count;
        server.Send(main, sub, data);
        GameFixture.StepUntil(() => W.Count != count, 40);
    }

    static void Tip(CMD_GAME main, CMD_GAME sub, byte[] data, string text)
    {
        Push(main, sub, data);
        // Contains rather than Equal, because stored lines are wrapped in colour and channel tags.
        Assert.Contains(text, Last());
    }

    static string Say(MasterChat chat, string text, CMD_GAME sub)
    {
        // Only packets received after this index can match. Without it, an earlier packet with the
        // same sub ID would be returned again.
        int count = server.Received.Count;
        chat.m_input.GetComponent<UIInput>().text = text;
        UICamera.Touch(chat.m_btSend);
        GameFixture.Step(2);
        // Gives null when nothing arrives in time. The tests use this to assert that the client
        // sent nothing.
        StandInServer.Packet p = server.WaitFor(x => x.SubID == (uint)sub && server.Received.IndexOf(x) >= count, 500);
        // Skips the 36-byte or 72-byte header described in Pack and returns only the UTF-8 text.
        return p == null ? null : Encoding.UTF8.GetString(p.Data.Skip(sub == SUB_G_PRIVATE_CHAT ? 72 : 36).ToArray());
    }

    [Fact]
    public void SendingAChatLine()
    {
        StartChat();
        MasterChat chat = OpenChat();
        // The colour tags and the newline are expected to be stripped, and the filtered word is
        // replaced by two asterisks before sending.
        Assert.Equal("你好**吗", Say(chat, "[FF0000]你好傻逼[-]\n吗", SUB_G_WORLD_CHAT));
        Assert.Equal(Pack(7, "我自己", "你好**吗"), server.WaitFor(MAIN_G_CHAT_CITY, SUB_G_WORLD_CHAT).Data);
        Assert.Contains("[世界][FFF600]我自己[-]：你好**吗", Shown(chat));
        Assert.Contains("你好**吗", TownChat.m_listChat.Last());
        // A successful send clears the input box.
        Assert.Equal("", chat.m_input.GetComponent<UIInput>().text);

        // The incoming private line carries a "用户,8" link in the text list. Touching that link
        // makes user 8 the whisper target, so the next Say goes out as SUB_G_PRIVATE_CHAT with a
        // 72-byte header.
        Push(MAIN_G_CHAT_CITY, SUB_G_PRIVATE_CHAT, Pack(8, "张三", "在吗", 7, "我自己"));
        UICamera.Touch(chat.m_textList.transform.Find("用户,8").gameObject);
        Assert.Equal("悄悄话", Say(chat, "悄悄话", SUB_G_PRIVATE_CHAT));
        Assert.Equal(Pack(7, "我自己", "悄悄话", 8, "张三"), server.WaitFor(MAIN_G_CHAT_CITY, SUB_G_PRIVATE_CHAT).Data);
        Assert.Contains("[私聊]您对[FFF600]张三[-]说：悄悄话", Shown(chat));
        MasterChat.shortCutType = ChatShortCutType.TEAM;
        // With keyword support off and the TEAM shortcut, the "<keyword>" marker is removed and
        // the line goes out as team chat.
        chat.m_input.GetComponent<ChatInput>().supportKeyword = false;
        Assert.Equal("集合", Say(chat, "<keyword>集合", SUB_G_FIGHTTEAM_CHAT));

        // Empty input sends no packet.
        Assert.Null(Say(chat, "", SUB_G_FIGHTTEAM_CHAT));
        // Setting bTalk to 1 mutes the master. No packet goes out, and the system channel gets a
        // muted notice instead.
        TownMain.MasterInfo.bTalk = 1;
        Assert.Null(Say(chat, "还能说吗", SUB_G_FIGHTTEAM_CHAT));
        Assert.Equal("[692A00][系统]您已经被禁言！[-]", Last());
    }

    [Fact]
    public void ChannelViewShowsItsLines()
    {
        StartChat();
        ChatInput.ChatWholeInfo(WORLD, "w1", "甲", 8);
        ChatInput.ChatWholeInfo(SYSTEM, "s1");
        ChatInput.ChatWholeInfo(TEAM, "t1", "乙", 9);
        MasterChat chat = OpenChat();
        // The ALL view shows one line each for the world, system and team entries.
        Assert.Equal(3, Shown(chat).Split('\n').Length);

        // The WORLD filter keeps only the world entry, as shown by the exact string match.
        UICamera.Touch(chat.m_btChannel[(int)WORLD]);
        Assert.Equal("[FFFFFF][世界][FFF600]甲[-]：w1[-]", Shown(chat));
        // While the WORLD view is open, a new system tip does not appear, but a pushed world line
        // does, giving 2 lines.
        ChatMessage.SetStringToSystem("s2");
        Push(MAIN_G_CHAT_CITY, SUB_G_WORLD_CHAT, Pack(9, "乙", "w2"));
        Assert.Equal(2, Shown(chat).Split('\n').Length);
        Assert.DoesNotContain("s2", Shown(chat));

        UICamera.Touch(chat.m_btChannel[(int)ALL]);
        // Switching back to ALL gives 5 lines: the 3 original entries plus s2 and w2.
        Assert.Equal(5, Shown(chat).Split('\n').Length);
    }

    [Fact]
    public void ReceivingChatAndNotices()
    {
        StartChat();
        Push(MAIN_G_CHAT_CITY, SUB_G_PRIVATE_CHAT, Pack(8, "张三", "在吗", 7, "我自己"));
        // The sender name is wrapped in a keyword link to user 8, which is what the link touched
        // in SendingAChatLine relies on.
        Assert.Equal("[B404AE][私聊][FFF600]<keyword><用户,8>张三<->[-]对您说：在吗[-]", Last());
        // A private message is expected to record the sender for lookups by name and by ID, and to
        // raise both the private remind flag and the chat button's remind.
        Assert.Equal(new object[] { 8u, "张三", true, true }, new object[] { ChatMessage.GetUserID("张三"), ChatMessage.GetUserName(8), ChatRemind.mRemindTypeMap[0], ButtonChat.m_bRemind });

        Push(MAIN_G_CHAT_CITY, SUB_G_WORLD_CHAT, Pack(9, "李四", "hello"));
        Assert.Equal("[FFFFFF][世界][FFF600]<keyword><用户,9>李四<->[-]：hello[-]", Last());
        Push(MAIN_G_CHAT_CITY, SUB_G_FIGHTTEAM_CHAT, Pack(10, "王五", "冲"));
        Assert.Equal(TEAM, W.Last().type);
        Assert.True(ChatRemind.mRemindTypeMap[(int)ChatRemind.RemindButton.TEAM]);
        Push(MAIN_G_CHAT_CITY, SUB_G_GMPRIVATE_CHAT, Pack(1, "GM", "您好", 7, "我自己"));
        Assert.Contains("[2471C8]<keyword><用户,1>GM<->[-]对您说：[2471C8]您好[-]", Last());
        Push(MAIN_G_CHAT_CITY, SUB_G_GMWORLD_CHAT, Pack(1, "GM", "公告"));
        Assert.Contains("[2471C8]公告[-]", Last());
        Push(MAIN_G_CHAT_CITY, SUB_G_SERVER_MESSAGE, Converter.Struct2Bytes(new CMD_G_GMMessage { cGMMes = "重启" }));
        Assert.Equal(SYSTEM, W.Last().type);
        Assert.Equal("[692A00][系统]重启[-]", Last());

        // The failure packet has an empty body and only produces a toast, with no chat line.
        server.Send(MAIN_G_CHAT_CITY, SUB_G_PRIVATE_CHAT_FAIL, new byte[0]);
        Assert.True(GameFixture.StepUntil(() => GameFixture.Text("Toast") == "私聊对象不存在或不在线"));
        server.Send(MAIN_G_CHAT_CITY, SUB_G_GM_MESSAGE, Converter.Struct2Bytes(new CMD_G_GMMessage { cGMMes = "维护通知" }));
        // Body layout: priority 5 and insert time 30 as two ints, then the text. The keyword
        // markup is expected to be dropped, leaving "活动开启".
        server.Send(MAIN_G_CHAT_CITY, SUB_G_BROADCAST_CHAT, I(5, 30).Concat(Encoding.UTF8.GetBytes("<keyword><MainUI,WndActive>活动<->开启")).ToArray());
        Assert.True(GameFixture.StepUntil(() => NoticeShow.m_listNotice.Count == 2));
        // The broadcast is expected first even though it was sent second; it has priority 5
        // against the GM message's 0.
        NoticeShow.Notice first = NoticeShow.m_listNotice[0], second = NoticeShow.m_listNotice[1];
        Assert.Equal(new object[] { "活动开启", 5, (int)NoticeType.Printing, 30 }, new object[] { first.strTxt, first.iPriority, first.iMode, first.iInsertTime });
        Assert.Equal(new object[] { "[FF0000]维护通知[-]", 0, (int)NoticeType.Loop }, new object[] { second.strTxt, second.iPriority, second.iMode });
    }

    [Fact]
    public void TipsGoToTheSystemChannel()
    {
        StartChat();
        // Fight team 1 named 龙腾 and one entry each in the worship lists give the fight-team and
        // worship tips data to read.
        ClanData.MyData = new ClanData(1);
        CMD_G_FightTeamBase team = new CMD_G_FightTeamBase { cFightTeamName = "龙腾", dwElite = new uint[4] };
        ClanData.MyData[(int)DATA_FIGHTTEAM.FIGHTTEAM_BASE, 1] = team;
        SacrificeData.m_SacrificeData.Add(new CMD_G_WorshipStatusUpdate());
        SacrificeData.m_DiamondData.Add(new CMD_G_WorshipCountUpdate());
        Loading.NextLevelName = "DuplicateScenario";
        // Each Tip pushes one event and checks only a fragment of the system line it adds.
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_MASTER_UPGRADE_SUC, I(5), "提升到5级");
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_RANK_UPGRADE_SUC, I(2), "称号：队长");
        // The two army packets differ in their second and third ints. They are expected to give a
        // level line and an advancement line respectively.
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_UPDATA_ARMY_INFO, I(1, 1, 3), "枪兵等级达到3");
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_UPDATA_ARMY_INFO, I(1, 2, 1), "枪兵进阶弓兵");
        Tip(MAIN_G_BUILDING_EVENT_CITY, SUB_G_CIVILUPGRADE_SUC, I(4), "文明等级达到4");
        Tip(MAIN_G_TASK_EVENT_CITY, SUB_G_TASK_RECEIVE, I(11), "任务“击败山贼”");
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_USE_ITEM_BUFF, I(1002), "获得 攻击+10%  生命+50  防御-5% 效果");
        // A second int of 0 gives the new-skill line with a link to the skill window; 3 gives a
        // level-up line.
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_LEARN_SKILL_SUC, I(101, 0), "新技能-猛击，快去[00FF00]<keyword><MainUI,WndSkill>");
        Tip(MAIN_G_MASTER_EVENT_CITY, SUB_G_LEARN_SKILL_SUC, I(101, 3), "猛击等级提升到3");
        Tip(MAIN_G_MARKET_EVENT_CITY, SUB_G_MARKET_REFRESH_BLACK, new byte[0], "黑市");
        Tip(MAIN_G_VIP_EVENT_CITY, SUB_G_VIP_RENEWALS_SUC, I(3), "开通了vip3");
        Tip(MAIN_G_VIP_EVENT_CITY, SUB_G_VIP_INFO, I(2, 90000), "vip2等级还有2天");
        Tip(MAIN_G_FIGHTTEAM_EVENT, SUB_G_FIGHTTEAM_CREATE_SUC, new byte[0], "创建了[00FF00]龙腾");
        Tip(MAIN_G_FIGHTTEAM_EVENT, SUB_G_FIGHTTEAM_AGREE, Converter.Struct2Bytes(team), "加入“[00FF00]龙腾");
        Tip(MAIN_G_FIGHTTEAM_EVENT, SUB_G_FIGHTTEAM_MEMBER_ADD, Converter.Struct2Bytes(new CMD_G_FightTeamMember { cNickName = "王五" }), "新成员[00FF00]王五");
        Tip(MAIN_G_WORSHIP_EVENT_CITY, SUB_G_WORSHIP_STATUS_UPDATE, I(2, 0), "高级祭祀");
        Tip(MAIN_G_WORSHIP_EVENT_CITY, SUB_G_WORSHIP_COUNT_UPDATE, I(1, 1), "普通钻石祭祀");
        // After the two worship updates, DuplicateScenario.isUpdate is expected to be 2.
        Assert.Equal(2, DuplicateScenario.isUpdate);

        // 58 used slots is expected to add a running-low warning after the item line, and 60 a
        // bag-full warning. The item line is therefore checked at W.Count - 2.
        MasterItem.m_iUsedSlot = 58;
        ChatMessage.UserTipsItemReceive(1001, 3);
        Assert.Contains("获得【[00FF00]<keyword><物品,1001>金币袋<->[-]】x3", W[W.Count - 2].chatTxt);
        Assert.Contains("即将不足", Last());
        Assert.Equal("获得金币袋x3", GameFixture.Text("Toast"));
        MasterItem.m_iUsedSlot = 60;
        ChatMessage.UserTipsItemReceive(1001, 1);
        Assert.Contains("背包已满", Last());

        TownMain.SetMasterInfo(new CMD_G_MasterData { iGrade = 1, iGradeXp = 90 });
        // The second call, with true, is expected to report the gains since the first snapshot as
        // four lines. Experience goes from 90 at grade 1 to 20 at grade 2 and is expected as 30.
        TownMain.SetMasterInfo(new CMD_G_MasterData { iGold = 100, iFood = 50, iGrade = 2, iGradeXp = 20, iPotential = 5 }, true);
        // Substring(12, Length - 15) strips the 12-character prefix "[692A00][系统]" and the
        // 3-character suffix "[-]". For example, "[692A00][系统]获得金币x100[-]" becomes "获得金币x100".
        Assert.Equal(new[] { "获得金币x100", "获得粮食x50", "获得经验x30", "获得潜能x5" }, W.Skip(W.Count - 4).Select(w => w.chatTxt.Substring(12, w.chatTxt.Length - 15)));

        ChatMessage.UserTipsBuildingUpgrade(I(2, 6));
        Assert.Contains("兵营达到6级", Last());
        ChatMessage.UserTipsTaskReward(I(1));
        Assert.Contains("任务初入江湖", Last());
        ChatMessage.UserTipsPetUpgrade("火龙", 5);
        Assert.Contains("火龙等级提升到5", Last());
        ChatMessage.UserTipsPetReceive("火龙");
        Assert.Contains("获得宠物火龙", Last());
        ChatMessage.UserTipsVipTimeExpire(I(0), 3);
        Assert.Contains("vip3等级已到期", Last());
        ChatMessage.UserTipsNewArmy();
        Assert.Contains("<MainUI,WndArmyTrain>兵营<->[-]解锁", Last());
    }

    [Fact]
    public void ChatRules()
    {
        StartChat();
        MasterChat chat = OpenChat();
        string chinese = new string('汉', 100);
        // 100 Chinese characters come back as 85, and 300 ASCII letters as 255. Both match a
        // 255-byte UTF-8 limit, since 85 × 3 = 255.
        Assert.Equal(chinese.Substring(0, 85), Say(chat, chinese, SUB_G_WORLD_CHAT));
        Assert.Equal(new string('a', 255), Say(chat, new string('a', 300), SUB_G_WORLD_CHAT));
        // Each masked word becomes one asterisk per character, so the 3-character word gives "***"
        // and the 4-letter word gives "****".
        Assert.Equal("***好**ok****", Say(chat, "管理员好傻逼okfuck", SUB_G_WORLD_CHAT));

        UITextListEx list = chat.m_textList;
        ChatInput.ChatWholeInfo(TEAM, "t", "乙", 9);
        foreach (ChatChannelType type in Enum.GetValues(typeof(ChatChannelType)))
        {
            ChatInput.SetChatTxtToTextList(list, type);
            // An empty label counts as 0 lines, because Split on an empty string still returns one
            // element.
            int count = list.textLabel.text.Length == 0 ? 0 : list.textLabel.text.Split('\n').Length;
            // For every channel value, the view should show exactly the entries of that type, or
            // all entries for ALL.
            Assert.Equal(W.Count(w => type == ALL || w.type == type), count);
        }

        for (int i = 0; i < 300; i++)
            ChatInput.ChatWholeInfo(SYSTEM, "line" + i);
        Assert.Equal(255, W.Count);
        Assert.Equal("[692A00][系统]line45[-]", W[0].chatTxt);
    }
}
