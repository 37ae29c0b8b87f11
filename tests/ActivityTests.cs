using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class ActivityTests
{
    /// <summary>
    /// Aliases for the three record states the tests set; below, a DONE record makes its button
    /// glow and a TAKEN one shows its claimed tip.
    /// </summary>
    const ENUM_ActiveStatus NEW = ENUM_ActiveStatus.ACTIVE_UNCOMPLETE, DONE = ENUM_ActiveStatus.ACTIVE_COMPLETED, TAKEN = ENUM_ActiveStatus.ACTIVE_RECEVED;

    // a record as the server gives it; closed = its time window is over
    static ActivitiesData Set(int id, ENUM_ActiveStatus state, int completeLeft = 0, int left = 0, bool closed = false)
    {
        // An open record has begin and end time both 0. completeLeft feeds the countdown, so
        // Set(201, NEW, 600) reads 00:10:00, or 00:09:59 or 00:09:58 once a tick or two has
        // passed.
        return ActivitiesData.SetData(new CMD_G_ActiveEventInfo { iID = id, iState = (int)state, iCompleteLeftTime = completeLeft, iLeftTimes = left, iBeginTime = closed ? 1000 : 0, iEndTime = closed ? 2000 : 0 });
    }

    static GameServer Start()
    {
        // Logs out so the button list stays empty until a test logs in. Sets VIP level 3, neither
        // 0 nor VIP_MAX_LEVEL, so the VIP activity opens its panel rather than a toast.
        GameServer server = GameFixture.StartGame();
        CityMain.SetLogined(false);
        VIPData.iVIPLevel = 3;
        return server;
    }

    static ActivityButton Button(int type)
    {
        ActivityButton button = null;
        // Each call makes its own Grid parent; the button comes from Create's callback and is read
        // after one frame step.
        ActivityButton.Create(new GameObject("Grid"), type, go => button = go.GetComponent<ActivityButton>());
        GameFixture.Step();
        return button;
    }

    static ActivityAwardItem Award(int index, ActivitiesData data)
    {
        ActivityAwardItem item = null;
        // Unlike Button, no frame is stepped here, so the row is read as Create left it.
        ActivityAwardItem.CreateItem(index, data, new GameObject("List"), go => item = go.GetComponent<ActivityAwardItem>());
        return item;
    }

    static string Touch(GameObject go)
    {
        UICamera.Touch(go);
        // Gives the toast the tap raised, which is how the refusals below are checked.
        return PetTests.TakeToast();
    }

    static bool Glows(Component c) => c.transform.Find("_UniqueAnimation") != null;

    // icon|tip|countdown|glow as the player sees the button
    static string State(ActivityButton b)
    {
        return b.m_spIcon.spriteName + "|" + (b.m_lbTip.gameObject.activeSelf ? b.m_lbTip.text : "") + "|" + (b.m_time.gameObject.activeSelf ? b.m_time.m_labelTime.text : "") + "|" + Glows(b);
    }

    static float Y(ActivityButtonList list, GameObject touch)
    {
        UICamera.Touch(touch);
        GameFixture.Step(15);
        return list.m_objDragItem.localPosition.y;
    }

    static string Rewards(ActivityAwardItem item)
    {
        // A hidden slot adds an empty entry, so six slots with two filled read "res_1
        // 1000,item_1001 2,,,,".
        return string.Join(",", item.m_rewardItem.Select(p => p.gameObject.activeSelf ? p.m_spIcon.spriteName + " " + p.m_lbCount.text : ""));
    }

    static int Requested(GameServer server)
    {
        // Waits up to WaitFor's 3000 ms default. With no reward request in that time, WaitFor
        // gives null and reading Data throws, failing the test.
        return Converter.Bytes2Struct<CMD_G_ActiveRequest>(server.WaitFor(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_EVENT_REWARD).Data).iID;
    }

    [Fact]
    public void ButtonListShowsTheActivitiesWithData()
    {
        Start();
        foreach (int id in new[] { 301, 1001, 1101 })
            Set(id, NEW);
        Set(201, NEW, 2);
        Set(101, DONE);
        // Six records in all: one is closed, and 201 has a 2-second countdown that drives
        // lbOnlineTime below.
        Set(601, NEW, closed: true);
        ActivityButtonList list = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("DynamicPrefabs/Activities/ActivityButtonList"))).GetComponent<ActivityButtonList>();
        GameFixture.Step();
        // No buttons exist while logged out; they appear after SetLogined(true) and 15 frames.
        Assert.Empty(list.GetComponentsInChildren<ActivityButton>());
        CityMain.SetLogined(true);
        GameFixture.Step(15);
        ActivityButton[] buttons = list.GetComponentsInChildren<ActivityButton>().OrderBy(b => b.name).ToArray();
        // Ordered by name, the six buttons sit 92 apart: five run along x from 0 to -368 on the
        // first row, and the sixth is at x 0 one row down, at y -92.
        Assert.Equal("21 0 0,18 -92 0,22 -184 0,1 -276 0,25 -368 0,26 0 -92", string.Join(",", buttons.Select(b => b.GetActType() + " " + b.transform.localPosition.x + " " + b.transform.localPosition.y)));
        // The height 194 is one 92-unit row more than the 102 expected once only five buttons
        // remain.
        Assert.Equal(new Vector3(470, 194, 1), list.m_spBg.transform.localScale);
        Assert.True(Glows(list));
        Assert.Equal(210f, list.m_objDragItem.localPosition.y);
        Assert.Matches("^00:00:0[12]$", list.lbOnlineTime.text);

        // The drag item's y goes from 210 to 0 when the list is tapped. It stays 0 through both
        // button taps and the first Ground tap, and returns to 210 on the second Ground tap.
        // Tapping the first button also opens OnlineGiftBagTip.
        Assert.Equal(0f, Y(list, list.gameObject));
        Assert.Equal(0f, Y(list, buttons[0].gameObject));
        Assert.IsType<OnlineGiftBagTip>(MasterWnd.Wnd);
        Assert.Equal(0f, Y(list, new GameObject("Ground")));
        Assert.Equal(0f, Y(list, buttons[1].gameObject));
        Assert.Equal(210f, Y(list, GameObject.Find("Ground")));
        // Sleeping past the 2-second countdown switches lbOnlineTime from a time to fixed text.
        Thread.Sleep(2100);
        GameFixture.Step();
        Assert.Equal("可领取", list.lbOnlineTime.text);

        // Claiming 101 and 201 and closing 1101 leaves five buttons, ends the list's glow and
        // empties the online-time label.
        Set(101, TAKEN);
        Set(201, TAKEN);
        Set(1101, NEW, closed: true);
        ActivityButtonList.UpdateDisplay();
        GameFixture.Step();
        Assert.Equal(5, list.GetComponentsInChildren<ActivityButton>().Length);
        Assert.Equal(new object[] { false, "" }, new object[] { Glows(list), list.lbOnlineTime.text });
        Assert.Equal(102f, list.m_spBg.transform.localScale.y);
        foreach (int id in new[] { 401, 501, 701, 801, 901, 1101, 1201 })
            Set(id, NEW);
        // Two UpdateDisplay calls run before one Step, and both changes must show: 12 buttons,
        // with 301 turning DONE bringing the glow back.
        ActivityButtonList.UpdateDisplay();
        Set(301, DONE);
        ActivityButtonList.UpdateDisplay();
        GameFixture.Step();
        Assert.Equal(new object[] { 12, true }, new object[] { list.GetComponentsInChildren<ActivityButton>().Length, Glows(list) });
        CityMain.SetLogined(false);
    }

    [Fact]
    public void ButtonOpensItsActivity()
    {
        GameServer server = Start();
        var opens = new (int type, int id, Type wnd)[]
        {
            (18, 301, typeof(CDKeyPanel)), (2, 811, typeof(BuyGiftBagPanel)), (4, 801, typeof(BuyGiftBagPanel)), (19, 401, typeof(PhoneVerficationPanel)),
            (21, 201, typeof(OnlineGiftBagTip)), (20, 501, typeof(VIPUpgradePanel)), (22, 601, typeof(LotteryActivitiesPanel)),
            (1, 101, typeof(AccumulateChargePanel)), (23, 901, typeof(WndServerClanPvPActivity)),
        };
        // Each type is tapped with its record open and a 600 s countdown and must open the listed
        // window; type 1 also lists exactly one award row.
        foreach (var o in opens)
        {
            Set(o.id, NEW, 600);
            UICamera.Touch(Button(o.type).gameObject);
            Assert.IsType(o.wnd, MasterWnd.Wnd);
            if (MasterWnd.Wnd is AccumulateChargePanel)
                Assert.Single(((AccumulateChargePanel)MasterWnd.Wnd).goList.GetComponentsInChildren<ActivityAwardItem>());
        }
        // Type 5 opens WndDaily or WndActive depending on whether the daily-login bReward flag is
        // 0 or 1.
        foreach (var o in new[] { (25, 1001, 0, "WndDragonBall"), (26, 1101, 0, "MonthCardWnd"), (5, 701, 0, "WndDaily"), (5, 701, 1, "WndActive") })
        {
            Set(o.Item2, NEW);
            PlayerData.MyData.SetData((long)D_SYSTEM_MESSAGE.SM_GET_DAILY_LOGIN_EVERYDAY_REWARD_INFO, new CMD_G_DailyLogin { bReward = (byte)o.Item3 });
            UICamera.Touch(Button(o.Item1).gameObject);
            Assert.Equal(o.Item4, MasterWnd.Wnd.name);
        }

        // With the countdown at 0, the online gift sends a reward request for 201. Once TAKEN, and
        // for VIP level 0, the maximum VIP level or a closed window, a tap gives a toast instead.
        Set(201, NEW, 0);
        UICamera.Touch(Button(21).gameObject);
        Assert.Equal(201, Requested(server));
        Set(201, TAKEN);
        Assert.Equal("亲，您已领取过了，别太贪心哦", Touch(Button(21).gameObject));
        VIPData.iVIPLevel = 0;
        Assert.Equal("VIP才能参加此活动！", Touch(Button(20).gameObject));
        VIPData.iVIPLevel = VIPData.VIP_MAX_LEVEL;
        Assert.Equal("您已是最高等级VIP，无需参加此活动", Touch(Button(20).gameObject));
        Set(1101, NEW, closed: true);
        Assert.Equal("活动暂未开启或已结束！", Touch(Button(26).gameObject));
    }

    [Fact]
    public void ItemNameAndButtonStatusBranches()
    {
        Start();
        ActivityItem item = null;
        ActivityItem.Create(22, new GameObject("List"), go => item = go.GetComponent<ActivityItem>());
        Assert.Equal("22 幸运转盘", item.name + " " + item.m_lbName.text);

        // Type 19 with no record: named 000003, with a blank icon, the tip shown, no countdown and
        // no glow.
        ActivityButton none = Button(19);
        Assert.Equal("000003 |已结束||False", none.name + " " + State(none));
        Set(201, NEW, 600);
        Assert.Matches("^hd_zaixian\\|\\|00:(10:00|09:5[89])\\|False$", State(Button(21)));
        Set(101, DONE);
        Assert.Equal("hd_leiji1|||True", State(Button(1)));
        Set(301, NEW);
        Assert.Equal("hd_jihuoma|||False", State(Button(18)));
        Set(501, TAKEN);
        Assert.Equal("hd_vip|已领取||False", State(Button(20)));
    }

    [Fact]
    public void AwardItemShowsConditionRewardsAndButtons()
    {
        GameServer server = Start();
        ActivityAwardItem item = Award(1, Set(101, NEW));
        // Row 1 of record 101 has colour-tagged explain text, a done-button tip, two rewards in
        // six slots and the get button at (264, -100, 0).
        Assert.Equal("[EE3C0C]1、累计充值100钻石 奖励[-] 马上充值", item.m_lbExplain.text + " " + item.m_lbBtDoneTip.text);
        Assert.Equal("res_1 1000,item_1001 2,,,,", Rewards(item));
        Assert.Equal(new Vector3(264, -100, 0), item.m_btGet.transform.localPosition);
        Assert.True(item.m_btDone.activeSelf && !item.m_btGet.activeSelf);
        UICamera.Touch(item.m_btDone);
        Assert.IsType<ChargeWnd>(MasterWnd.Wnd);

        item = Award(2, Set(1601, NEW, left: 3));
        Assert.Equal("[EE3C0C]2、累计登陆30天 奖励[-]", item.m_lbExplain.text);
        // The record's left count of 3 appears in the done button's refusal toast.
        Assert.Equal("还需要登录 [ff0000]3[-] 天", Touch(item.m_btDone));
        item = Award(4, Set(1501, NEW));
        Assert.Equal("[EE3C0C]4、通关副本黑风岭 奖励[-] 进入副本", item.m_lbExplain.text + " " + item.m_lbBtDoneTip.text);
        // For record 1501 the done button sets GuideConfig.m_Dungeon to group 2, scene 1, not
        // difficult.
        UICamera.Touch(item.m_btDone);
        Assert.Equal("2 1 False", GuideConfig.m_Dungeon.iGroupID + " " + GuideConfig.m_Dungeon.iSceneID + " " + GuideConfig.m_Dungeon.bDifficult);

        // A DONE record swaps the done button for the get button, whose tap requests reward 102.
        // After TAKEN the tip changes and a tap gives a toast.
        item = Award(5, Set(102, DONE));
        Assert.True(item.m_btGet.activeSelf && !item.m_btDone.activeSelf);
        Assert.Equal("可领取", item.m_lbBtGetTip.text);
        UICamera.Touch(item.m_btGet);
        Assert.Equal(102, Requested(server));
        item = Award(6, Set(102, TAKEN));
        Assert.Equal("已领取", item.m_lbBtGetTip.text);
        Assert.Equal("没有达到领取条件！", Touch(item.m_btGet));
    }

    [Fact]
    public void AwardRowMissingAndSlotsPastSix()
    {
        Start();
        string[] texts = { "1、获得军队弓兵 奖励", "1、学会潜能坚韧 奖励", "1、竞技场排名达到第10名 奖励", "配置错了，亲！", "配置错了，亲！", "配置错了，亲！" };
        // Records 1301, 1401 and 1602 each give their own explain text, while 1302, 1402 and 1502
        // all give the same fallback text.
        Assert.Equal(texts.Select(t => "[EE3C0C]" + t + "[-]"), new[] { 1301, 1401, 1602, 1302, 1402, 1502 }.Select(id => Award(1, Set(id, NEW)).m_lbExplain.text));
        // Record 1201 fills all six reward slots, and its get button sits at the origin rather
        // than at (264, -100, 0).
        ActivityAwardItem item = Award(1, Set(1201, NEW));
        Assert.Equal("res_1 100,res_4 200,res_10 300,res_6 10,res_12 20,res_5 30", Rewards(item));
        Assert.Equal(Vector3.zero, item.m_btGet.transform.localPosition);
    }
}
