using System.Linq;
using UnityEngine;
using Xunit;
using static CMD_GAME;

public class TowerTests
{
    // user 100 "Me" (grade 5) logged in, checkpoints 1..iPassed passed, a treasure on the last
    static GameServer Start(int iPassed, int iTreasure = 0)
    {
        GameServer server = GameFixture.StartGame();
        // Clears flags and fight data that earlier tests may have set. It then dequeues and steps
        // until no toast is showing, so a test's first ToastText read sees only its own toasts.
        TowerFirstPassPanel.m_bHasNewPass = BattleMain.m_bHasReward = false;
        BattleMain.m_FightData = null;
        do
        {
            Toast.Dequeue();
            GameFixture.Step();
        }
        while (ToastText() != null);
        PlayerInfo.m_dwGameID = 100;
        TownMain.SetMasterInfo(new CMD_G_MasterData { iGrade = 5, cNickName = "Me", iGold = 1000 });
        // Checkpoints 1 to iPassed each get iTime 1, and only the last one carries iTreasure.
        // Start(4, 7) puts treasure 7 on checkpoint 4, while Start(0) sends an empty list and
        // waits for iMyMaxCPID 0.
        CMD_G_TowerData[] list = Enumerable.Range(1, iPassed).Select(i => new CMD_G_TowerData { iCPID = i, iTime = 1, iTreasureID = i == iPassed ? iTreasure : 0 }).ToArray();
        server.Send(MAIN_G_ENTER_ENV, SUB_G_TOWER_DATA_INFO, Converter.Structs2Bytes(list));
        // Waits for the handler instance, checkpoint 1's data and the max passed id, so tests can
        // read TowerAreaData right away.
        Assert.True(GameFixture.StepUntil(() => TowerNetMsg.Instance != null && TowerAreaData.GetCheckpointByID(1) != null && TowerAreaData.iMyMaxCPID == iPassed));
        return server;
    }

    /// <summary>
    /// Sends msg through the fixture's server and fails the test if done never holds; main defaults
    /// to the element tower channel, so entry-time messages pass MAIN_G_ENTER_ENV.
    /// </summary>
    static void Push<T>(CMD_GAME sub, T msg, System.Func<bool> done, CMD_GAME main = MAIN_G_ELEMENT_TOWER) where T : struct
    {
        GameFixture.Server.Send(main, sub, msg);
        Assert.True(GameFixture.StepUntil(done));
    }

    static string ToastText() => GameFixture.Text("Toast");

    static ElemTowerSlotInfo Slot(uint dwUser, string strName) => new ElemTowerSlotInfo { userInfo = new ElemTowerUserInfo { dwUser = dwUser, cNickName = strName } };

    static CMD_G_NormalReward Gold(int iNum) => new CMD_G_NormalReward { iResType0 = (int)ENUM_Master_DataType.EMDI_GOLD, iResNum0 = iNum };

    /// <summary>
    /// Waits for a client-sent packet with the given sub id. When match is given, it also decodes
    /// the body and tests it, which lets a test skip earlier requests of the same kind. The main id
    /// is not checked.
    /// </summary>
    static T Read<T>(CMD_GAME sub, System.Func<T, bool> match = null) where T : struct
    {
        return Converter.Bytes2Struct<T>(GameFixture.Server.WaitFor(q => q.SubID == (uint)sub && (match == null || match(Converter.Bytes2Struct<T>(q.Data)))).Data);
    }

    static void OpenPanel()
    {
        TowerMainPanel.Create();
        GameFixture.Step();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so tests also use this helper to check that a
    /// sub-panel is gone.
    /// </summary>
    static GameObject Find(string strPath) => GameObject.Find("TowerMainPanel/" + strPath);

    /// <summary>
    /// Uses Transform.Find from the panel root instead of GameObject.Find, so hidden children are
    /// still found and reported as false instead of failing to resolve.
    /// </summary>
    static bool On(string strPath) => GameObject.Find("TowerMainPanel").transform.Find(strPath).gameObject.activeSelf;

    static string Text(string strPath) => Find(strPath).GetComponent<UILabel>().text;

    static string Sprite(string strPath) => Find(strPath).GetComponent<UISprite>().spriteName;

    /// <summary>
    /// Clears flagBattle first so that only a battle started by act satisfies the wait, then checks
    /// that the master status switched to battle.
    /// </summary>
    static void Battle(System.Action act)
    {
        DuplicateMessage.flagBattle = false;
        act();
        Assert.True(GameFixture.StepUntil(() => DuplicateMessage.flagBattle));
        Assert.Equal(MasterData.MasterStatus.STAT_BATTLE, MasterData.Status);
    }

    [Fact]
    public void ServerMessagesFillTheTowerData()
    {
        // Start(4, 7) leaves checkpoint 4 current, 5 next and 4 holding treasure 7.
        GameServer server = Start(4, 7);
        TowerCheckpointData cp5 = TowerAreaData.GetCheckpointByID(5);
        Assert.Equal(new[] { 4, 5, 7 }, new[] { TowerAreaData.iMyCurCPID, TowerAreaData.iMyNextCPID, TowerAreaData.GetCheckpointByID(4).iTreasureID });

        // An eight-slot scene for floor 5 with user 100 in slot 1 marks that slot as mine. The
        // floor change that hands slot 1 to Bob (200) must clear it, write a chat keyword for Bob
        // and raise a toast.
        CMD_G_ElementTowerInfo info = new CMD_G_ElementTowerInfo { iFoor = 5, slotInfo = new ElemTowerSlotInfo[8] };
        info.slotInfo[1] = Slot(100, "Me");
        Push(SUB_G_ELEMENT_TOWER_SCENCE_INFO, info, () => cp5.FindMySlot() == 1, MAIN_G_ENTER_ENV);

        Push(SUB_G_ELEMENT_TOWER_FLOOR_CHANGE, new CMD_G_ElementFloor { iFoor = 5, iSlotID = 1, slotInfo = Slot(200, "Bob") }, () => !cp5.IsMySlot(1));
        Assert.Contains("<keyword><用户,200>Bob<->", ChatInput.wholeChat.Last().chatTxt);
        Assert.Equal("您在 火之塔5 的关卡被 Bob 占领了", ToastText());

        // The first pass of checkpoint 5 sets the new-pass flag and fills BattleMain's reward with
        // item 1001 in area 1. The unlock toast waits behind the occupation toast, which is why
        // the Dequeue and the step come before reading it.
        CMD_G_TowerPassReward pass = new CMD_G_TowerPassReward { iCPID = 5, gReward = Gold(1500), iItemID = new[] { 1001, 0, 0, 0 }, iItemNum = new int[4] };
        Push(SUB_G_TOWER_PASS_SUC, pass, () => TowerAreaData.iMyMaxCPID == 5);
        Assert.True(TowerFirstPassPanel.m_bHasNewPass);
        Assert.Equal(new[] { 500, 1001, 1 }, new[] { BattleMain.m_Reward.iGold, BattleMain.m_Reward.iGoods[0], BattleMain.m_iTowerArea });
        Assert.False(BattleMain.m_bNotFirstPass);
        Toast.Dequeue();
        GameFixture.Step();
        Assert.Equal("解锁新区域：[2dcf22]水之塔[-]", ToastText());

        // A friend's occupation raises a message box. Confirming it must open the main panel on
        // that checkpoint at page 1, and the server's PVE pass event then starts a battle.
        Push(SUB_G_TOWER_FRIEND_OCCUPY_SLOT, new CMD_G_TowerFriendOccupySlot { iCPID = 5, iSlotID = 2, cNickName = "Ann" }, () => GameObject.Find("MessageBox") != null);
        MessageBox box = GameObject.Find("MessageBox").GetComponent<MessageBox>();
        Assert.Equal("您的好友[0F6F04]Ann[-]已成功占领火之塔5,是否对其进行协助？", box.m_lbText.text);
        UICamera.Touch(box.m_btOK);
        Assert.Equal("火之塔5 1", Text("m_lbCPName") + " " + CheckpointItem.oldItem.iPage);

        Battle(() => server.Send(MAIN_G_FIGHTING_EVENT, SUB_G_TOWER_CP_PASS_PVE, new byte[8]));
    }

    [Theory]
    [InlineData(SUB_G_TOWER_PASS_APPLY_FAIL, ENUM_TowerPassApplyFail.ETPF_PRE_NO_PASS, "前提关卡未通过[-]")]
    [InlineData(SUB_G_TOWER_RAIDS_FAIL, ENUM_TowerPassApplyFail.ETPF_NO_GRADE, "等级不够[-]")]
    [InlineData(SUB_G_TOWER_TREASURE_ABANDON_FAIL, ENUM_TowerPassApplyFail.ETPF_HAVE_TREASURE, "存在未处理的宝箱")]
    [InlineData(SUB_G_TOWER_PASS_APPLY_FAIL, ENUM_TowerPassApplyFail.ETPF_BAG_FULL, "背包已满！")]
    [InlineData(SUB_G_TOWER_PASS_APPLY_FAIL, ENUM_TowerPassApplyFail.ETPF_PASS_LOSE, null)]
    public void PassFailureCodesToastTheirText(CMD_GAME sub, ENUM_TowerPassApplyFail code, string strText)
    {
        // Each failure code arrives as a raw int body. The wait's result is not asserted, so the
        // ETPF_PASS_LOSE row passes only if no toast appears within 40 frames.
        Start(1).Send(MAIN_G_ELEMENT_TOWER, sub, Converter.Int2Bytes((int)code));
        GameFixture.StepUntil(() => ToastText() != null, 40);
        Assert.Equal(strText == null ? null : "网络请求失败： [ff0000]" + strText, ToastText());
    }

    [Fact]
    public void AreaButtonShowsTheAreaAndEntersIt()
    {
        // With grade 5 and five checkpoints passed, area 1 is open and flagged, while area 2 shows
        // its locked sprite and only toasts the grade rule when touched.
        Start(5);
        OpenPanel();
        Assert.Equal("火之塔5", Text("m_lbCPName"));
        Assert.Equal("btn_area1", Sprite("m_objAreaList/area1/m_spBg"));
        Assert.True(On("m_objAreaList/area1/m_objFlag"));
        Assert.Equal("btn_area22", Sprite("m_objAreaList/area2/m_spBg"));
        Assert.False(On("m_objAreaList/area2/m_objFlag"));

        UICamera.Touch(Find("m_objAreaList/area2"));
        Assert.Equal("领主等级达到10级开启", ToastText());
        Assert.False(On("m_objAreaList/area2/m_objLight"));

        // Raising the grade to 10 and redrawing unlocks area 2. Entering it requests tower 2,
        // floors 6 to 10, for user 100, moves the highlight and names the area's first checkpoint;
        // exiting then reports tower 2.
        TownMain.MasterInfo.iGrade = 10;
        TowerMainPanel.UpdateDis();
        Assert.Equal("btn_area2", Sprite("m_objAreaList/area2/m_spBg"));
        UICamera.Touch(Find("m_objAreaList/area2"));
        CMD_G_ElementTowerInfoApply enter = Read<CMD_G_ElementTowerInfoApply>(SUB_G_ELEMENT_TOWER_SCENCE_APPLY, e => e.iTowerID == 2);
        Assert.Equal(new[] { 100, 6, 10 }, new[] { (int)enter.dwUserID, enter.iFloorLow, enter.iFloorHigh });
        Assert.True(On("m_objAreaList/area2/m_objLight"));
        Assert.False(On("m_objAreaList/area1/m_objLight"));
        Assert.Equal("水之塔1", Text("m_lbCPName"));
        UICamera.Touch(Find("ButtonExit"));
        Assert.Equal(2, Read<CMD_G_ElementTowerExitApply>(SUB_G_ELEMENT_TOWER_EXIT_APPLY).iTower);
    }

    [Fact]
    public void CheckpointItemShowsItsStateAndSelects()
    {
        // After Start(2), checkpoint 3 is next: item index 2 shows number 3 with the challenge
        // flag and the highlight, index 3 is locked with a clock, and the pass button asks for
        // checkpoint 3.
        Start(2);
        OpenPanel();
        Assert.Equal("3", Text("m_objCPList/2/m_lbNum"));
        Assert.Equal(new[] { false, true, false }, new[] { 0, 2, 3 }.Select(i => On("m_objCPList/" + i + "/m_objChallengeFlag")));
        Assert.Equal(new[] { "bg_anzhita", "bg_weikaiqi1" }, new[] { Sprite("m_objCPList/0/m_spBg"), Sprite("m_objCPList/3/m_spBg") });
        Assert.True(On("m_objCPList/3/m_objClock") && On("m_objCPList/2/m_objLight"));
        Assert.Equal("win_liantiao3", Sprite("m_objCPList/4/m_spClock"));
        UICamera.Touch(Find("m_btPass"));
        Assert.Equal(3, Read<CMD_G_TowerPassApply>(SUB_G_TOWER_PASS_APPLY).iCPID);

        // Selecting a checkpoint that is already passed moves the highlight and hides the pass
        // button.
        UICamera.Touch(Find("m_objCPList/0"));
        Assert.True(On("m_objCPList/0/m_objLight"));
        Assert.False(On("m_objCPList/2/m_objLight"));
        Assert.Equal("火之塔1", Text("m_lbCPName"));
        Assert.False(On("m_btPass"));
    }

    [Fact]
    public void SlotPagesTurnWithTheArrowsUpToTheLastPage()
    {
        Start(2);
        OpenPanel();
        GameFixture.Step();
        // Checkpoint item 4 has three slot pages. The left arrow hides on the first page and the
        // right arrow on the last, where only the first of its two slot items stays visible.
        string strCP = "m_objCPList/4/";
        System.Func<string> arrows = () => On(strCP + "m_btLeft") + "," + On(strCP + "m_btRight");
        Assert.Equal("False,True", arrows());
        UICamera.Touch(Find(strCP + "m_btRight"));
        Assert.Equal("True,True", arrows());
        UICamera.Touch(Find(strCP + "m_btRight"));
        Assert.Equal("True,False", arrows());
        TowerSlotItem[] slots = Find(strCP + "m_objSlotList").GetComponentsInChildren<TowerSlotItem>(true);
        Assert.Equal(new[] { true, false }, slots.Select(t => t.gameObject.activeSelf));
        UICamera.Touch(Find(strCP + "m_btLeft"));
        UICamera.Touch(Find(strCP + "m_btLeft"));
        Assert.Equal("False,True", arrows());
        Assert.True(slots.All(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void FastPassPanelListsThePassersAndAsksForAFight()
    {
        GameServer server = Start(3);
        // Three passers arrive for checkpoint 2, but the checkpoint keeps two. Bob and Cid share
        // iTime 2, and the panel lists Ann then Cid with no third button. Picking Cid asks for the
        // fight at iTime 2.
        CMD_G_TowerFightExample[] list = { new CMD_G_TowerFightExample { iCPID = 2, iTime = 2, cNickName = "Bob" }, new CMD_G_TowerFightExample { iCPID = 2, iTime = 1, cNickName = "Ann" }, new CMD_G_TowerFightExample { iCPID = 2, iTime = 2, cNickName = "Cid" } };
        server.Send(MAIN_G_ENTER_ENV, SUB_G_TOWER_FIGHT_INFO, Converter.Structs2Bytes(list));
        Assert.True(GameFixture.StepUntil(() => TowerAreaData.GetCheckpointByID(2).GetFightExp().Count == 2));
        OpenPanel();
        UICamera.Touch(Find("m_objCPList/1"));
        UICamera.Touch(Find("m_btFastPass"));
        Assert.Equal(new[] { "Ann", "Cid" }, new[] { Text("TowerFastPassPanel/m_lbName0"), Text("TowerFastPassPanel/m_lbName1") });
        Assert.False(On("TowerFastPassPanel/m_btName2"));
        UICamera.Touch(Find("TowerFastPassPanel/m_btName1"));
        Assert.Equal(2, Read<CMD_G_TowerLookFight>(SUB_G_TOWER_LOOK_FIGHT).iTime);

        // Checkpoint 1 has no passers, so fast pass only toasts.
        UICamera.Touch(Find("m_objCPList/0"));
        UICamera.Touch(Find("m_btFastPass"));
        Assert.Equal("暂时没有人通过此关！", ToastText());
    }

    [Fact]
    public void FirstPassPanelShowsTheRewardOnceThenTheTreasures()
    {
        Start(2);
        // The pass of checkpoint 3 carries treasure 9 and no items. Opening the panel shows the
        // first-pass panel with its bonuses, closing it reveals the treasure panel, and
        // CheckNewPass then reports nothing left to show.
        Push(SUB_G_TOWER_PASS_SUC, new CMD_G_TowerPassReward { iCPID = 3, iTreasure = 9, iItemID = new int[4], iItemNum = new int[4] }, () => TowerAreaData.iMyMaxCPID == 3);
        OpenPanel();
        Assert.Equal("生命 [2dcf22]+300[-]", Text("TowerFirstPassPanel/m_lbAdds0"));
        Assert.Equal("力量 [2dcf22]+3[-]", Text("TowerFirstPassPanel/m_lbAdds1"));
        UICamera.Touch(Find("TowerFirstPassPanel/m_btExit"));
        GameFixture.Step();
        Assert.Null(Find("TowerFirstPassPanel"));
        Assert.Equal("火之塔3的宝箱", Text("TowerUseTreasurePanel/m_lbName"));
        Assert.False(TowerFirstPassPanel.CheckNewPass(Find("m_objDrop")));
    }

    [Fact]
    public void ElementBonusPanelSumsThePermanentBonuses()
    {
        // With nothing passed, the bonus button only toasts and opens no panel; after an update to
        // checkpoint 4, the panel lists the accumulated bonuses in two labels.
        Start(0);
        OpenPanel();
        UICamera.Touch(Find("m_btElemAdd"));
        Assert.Equal("你目前还没有元素加持！", ToastText());
        Assert.Null(Find("TowerElemAddPanel"));
        Push(SUB_G_TOWER_DATA_UPDATE, new CMD_G_TowerData { iCPID = 4, iTime = 1 }, () => TowerAreaData.iMyMaxCPID == 4);
        UICamera.Touch(Find("m_btElemAdd"));
        Assert.Equal("[ff8b00]已通关至火之塔4层\n共获得永久属性加成：[-]", Text("TowerElemAddPanel/m_lbMaxFloor"));
        Assert.Equal("生命 [2dcf22]+50%\n\n[-]力量 [2dcf22]+4\n\n[-]", Text("TowerElemAddPanel/m_lbElemAdd0"));
        Assert.Equal("生命 [2dcf22]+400\n\n[-]命中 [2dcf22]+100%\n\n[-]", Text("TowerElemAddPanel/m_lbElemAdd1"));
    }

    [Fact]
    public void FightRecordPanelWordsEachRecordAndAsksForItsFight()
    {
        GameServer server = Start(3);
        // One defeat record with fight id 77 and one occupy record, plus ten copies of the occupy
        // record, give 12 records. A separate tower message with iTime 11 sets the new-record
        // mark.
        CMD_G_ElementEvent[] list = { new CMD_G_ElementEvent { iEventType = (int)ENUM_TowerRecodeType.O_OCCUPY_I_SUC, cOName = "Bob", iFoor = 2, iFightingID = 77 },
            new CMD_G_ElementEvent { iEventType = (int)ENUM_TowerRecodeType.I_OCCUPY_SUC, iFoor = 3 } };
        list = list.Concat(Enumerable.Repeat(list[1], 10)).ToArray();
        server.Send(MAIN_G_ENTER_ENV, SUB_G_ELEMENT_TOWER_EVENT_INFO, Converter.Structs2Bytes(list));
        server.Send(MAIN_G_ENTER_ENV, SUB_G_TOWER_MSG_INFO, Converter.Structs2Bytes(new[] { new CMD_G_TowerMSG { iTime = 11, iType = (int)ENUM_TowerMsgType.TOWER } }));
        Assert.True(GameFixture.StepUntil(() => TowerMainPanel.m_bHasNewRecode && TowerAreaData.GetFightRecode().Count == 12));
        OpenPanel();
        Assert.True(On("m_objNewRecode"));
        UICamera.Touch(Find("m_btRecode"));
        // Opening the list reports the message as read with its iTime. Only the defeat row keeps a
        // look button, and row 10's y position pins the grid layout.
        Assert.Equal(11, Read<CMD_G_TowerMSGRead>(SUB_G_TOWER_MSG_READ).iTime);
        GameFixture.Step();
        string strPanel = "TowerFightRecodePanel/m_grid/";
        Assert.Equal("[A55300]Bob[-][633100] 打败了你，还抢了你的东西，可怜。(火之塔2)", Text(strPanel + "0/m_lbTip"));
        Assert.Equal("[633100]您[-][2dcf22]成功[-][633100]占领了[633100]火之塔3。", Text(strPanel + "1/m_lbTip"));
        Assert.False(On(strPanel + "1/m_bt"));
        Assert.Equal(-730f, Find(strPanel + "10").transform.localPosition.y);
        // Looking at the defeat requests fight 77 and sets the tower area to 1, and the PVP look
        // event then starts a battle.
        UICamera.Touch(Find(strPanel + "0/m_bt"));
        Assert.Equal(77, Read<CMD_G_ElementLookFighting>(SUB_G_ELEMENT_TOWER_LOOK_FIGHTING).iFightingID);
        Assert.Equal(1, BattleMain.m_iTowerArea);
        Battle(() => server.Send(MAIN_G_FIGHTING_EVENT, SUB_G_TOWER_CP_PASS_PVP_LOOK, new byte[8]));
    }

    [Fact]
    public void ItemTypeSlotsGroupTheDropsAndListThem()
    {
        Start(2);
        OpenPanel();
        // The drop area holds one type slot per item type, and touching the first lists its items
        // by name, one per line.
        ItemTypeSlot[] slots = Find("m_objDrop").GetComponentsInChildren<ItemTypeSlot>();
        Assert.Equal(new[] { "icon_itemtype1", "icon_itemtype2" }, slots.Select(t => t.m_spIcon.spriteName));
        UICamera.Touch(slots[0].gameObject);
        Assert.Equal("金币袋\n体力药水", Text("DropList/m_lbItems"));
    }

    [Fact]
    public void CheckpointsOpenOrPassByMyProgress()
    {
        GameServer server = Start(2);
        System.Func<int, string> state = id => (TowerAreaData.GetCheckpointByID(id).IsOpen() ? "open" : "closed") + (TowerAreaData.GetCheckpointByID(id).IsPass() ? "+passed" : "");
        // An update for checkpoint 4 with treasure 5 adds one treasure, but only checkpoints 1 and
        // 2 count as passed, 3 is open and 4 stays closed.
        Push(SUB_G_TOWER_DATA_UPDATE, new CMD_G_TowerData { iCPID = 4, iTreasureID = 5 }, () => TowerAreaData.GetTreasureList().Count == 1);
        Assert.Equal(new[] { "open+passed", "open+passed", "open", "closed" }, new[] { 1, 2, 3, 4 }.Select(state));
        // After a refresh, checkpoints 1 and 2 are open but no longer passed and 3 closes.
        // IsCheckpointPass(2) still answers true, and the next checkpoint returns to 1.
        server.Send(MAIN_G_ELEMENT_TOWER, SUB_G_TOWER_DATA_REFRESH, new byte[0]);
        Assert.True(GameFixture.StepUntil(() => !TowerAreaData.GetCheckpointByID(2).IsPass()));
        Assert.Equal(new[] { "open", "open", "closed", "closed" }, new[] { 1, 2, 3, 4 }.Select(state));
        Assert.True(TowerAreaData.IsCheckpointPass(2));
        Assert.Equal(1, TowerAreaData.iMyNextCPID);
    }

    [Fact]
    public void SlotTreasureAndRaidsRequestsAndMessages()
    {
        GameServer server = Start(3, 9);
        // Bob (200) is added as a friend, and his slot's op button first sends a help apply; the
        // raids button stays hidden until the refresh below.
        SocialData.m_Friends.Add(200);
        OpenPanel();
        Assert.False(On("m_btRaids"));
        TowerCheckpointData cp3 = TowerAreaData.GetCheckpointByID(3);
        // Floor 3 gets user 100 in slot 0 and Bob in slot 1. On my slot, the award button asks for
        // floor 3's award and the op button asks to give the slot up.
        CMD_G_ElementTowerInfo info = new CMD_G_ElementTowerInfo { iFoor = 3, slotInfo = new ElemTowerSlotInfo[8] };
        info.slotInfo[0] = Slot(100, "Me");
        info.slotInfo[1] = Slot(200, "Bob");
        server.Send(MAIN_G_ELEMENT_TOWER, SUB_G_ELEMENT_TOWER_SCENCE_INFO, Converter.Structs2Bytes(new[] { info }));
        string strSlot = "m_objCPList/2/m_objSlotList/slot";
        Assert.True(GameFixture.StepUntil(() => Text(strSlot + "1/m_lbName") == "Bob"));
        UICamera.Touch(Find(strSlot + "0/m_btAward"));
        Assert.Equal(3, Read<CMD_G_TowerSlotAwardGet>(SUB_G_TOWER_SLOTAWARD_GET).iFloor);
        UICamera.Touch(Find(strSlot + "0/m_btOp"));
        Assert.Equal(100u, Read<CMD_G_ElementFloorGiveupApply>(SUB_G_ELEMENT_TOWER_FLOOR_GIVEUP_APPLY).dwUID);

        // After the refresh, the raids button shows and asks to raid up to checkpoint 3, and a
        // raids success puts checkpoint 1 back in the name label.
        server.Send(MAIN_G_ELEMENT_TOWER, SUB_G_TOWER_DATA_REFRESH, new byte[0]);
        Assert.True(GameFixture.StepUntil(() => On("m_btRaids")));
        UICamera.Touch(Find("m_btRaids"));
        Assert.Equal(3, Read<CMD_G_TowerRaidsApply>(SUB_G_TOWER_RAIDS).iEndCPID);
        Push(SUB_G_TOWER_RAIDS_SUC, new CMD_G_TowerPassReward(), () => Text("m_lbCPName") == "火之塔1");
        UICamera.Touch(Find(strSlot + "1/m_btOp"));
        Assert.Equal(200u, Read<CMD_G_ElementFloorHelpApply>(SUB_G_ELEMENT_TOWER_HELP_APPLY).dwFriendID);
        // A help success marks Bob as helped, counts one help and toasts. The slot award update
        // followed by its success moves the award floor from 3 to 0 and toasts the 50 gold.
        Push(SUB_G_ELEMENT_TOWER_HELP_SUC, new CMD_G_HelpReward { dwF_ID = 200 }, () => TowerAreaData.IsHelpedFriend(200));
        Assert.Equal(1, TownMain.MasterInfo.iTowerHelpTime);
        Assert.Equal("祝福成功", ToastText());
        Toast.Dequeue();
        Push(SUB_G_TOWER_SLOTAWARD_UPDATE, new CMD_G_TowerSlotAward { iFloor = 3, gAward = Gold(50) }, () => TowerAreaData.GetSlotAward().iFloor == 3);
        Push(SUB_G_TOWER_SLOTAWARD_SUC, new CMD_G_TowerSlotReward(), () => TowerAreaData.GetSlotAward().iFloor == 0);
        Assert.Equal("领取占领奖励：金币+50", ToastText());
        Toast.Dequeue();
        // no award: the entry's award info names no floor
        Assert.DoesNotContain("[Exception]", GameFixture.Log(() => Push(SUB_G_TOWER_SLOTAWARD_INFO, new CMD_G_TowerSlotAward { iSlot = 1 }, () => TowerAreaData.GetSlotAward().iSlot == 1, MAIN_G_ENTER_ENV)));
        Push(SUB_G_ELEMENT_TOWER_OCCUPY_LOSE, new CMD_G_ElementFloorOccupyFail { iErrorCode = ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_RES }, () => ToastText() == "资源不足");
        Toast.Dequeue();
        Push(SUB_G_ELEMENT_TOWER_HELP_FAIL, new CMD_G_ElementFloorHelpFail { iErrorCode = (int)ENUM_ElementFoorHelpFail.EEFHF_ONCE_A_DAY }, () => ToastText() == "一个好友一天只能祝福一次");
        // The treasure panel shows checkpoint 3's treasure. An update putting treasure 8 on
        // checkpoint 2 switches it to checkpoint 2 and giving that up sends 8. The abandon success
        // returns the panel to 3, and opening sends 9.
        System.Func<string> treasure = () => Text("TowerUseTreasurePanel/m_lbName");
        Assert.Equal("火之塔3的宝箱", treasure());
        Push(SUB_G_TOWER_DATA_UPDATE, new CMD_G_TowerData { iCPID = 2, iTime = 1, iTreasureID = 8 }, () => treasure() == "火之塔2的宝箱");
        UICamera.Touch(Find("TowerUseTreasurePanel/m_btGiveup"));
        Assert.Equal(8, Read<CMD_G_TowerTreasureAbandon>(SUB_G_TOWER_TREASURE_ABANDON).iTreasureID);
        // Push accepts any struct, so the abandon success body here is a plain int.
        Push(SUB_G_TOWER_TREASURE_ABANDON_SUC, 2, () => treasure() == "火之塔3的宝箱");
        UICamera.Touch(Find("TowerUseTreasurePanel/m_btOpen"));
        Assert.Equal(9, Read<CMD_G_TowerUseTreasure>(SUB_G_TOWER_USE_TREASURE).iTreasureID);
        // Using the treasure clears cp3's treasure, and the panel is gone after the next frame.
        Push(SUB_G_TOWER_USE_TREASURE_SUC, new CMD_G_TowerTreasureReward { iCPID = 3, iTreasureID = 9 }, () => cp3.iTreasureID == 0);
        GameFixture.Step();
        Assert.Null(Find("TowerUseTreasurePanel"));

        // With Bob now marked as helped, the same op button sends an occupy apply for slot 1. The
        // PVP event starts the battle, and the occupy success makes slot 1 mine and leaves gold at
        // 900.
        UICamera.Touch(Find(strSlot + "1/m_btOp"));
        Assert.Equal(1, Read<CMD_G_ElementFloorOccupyApply>(SUB_G_ELEMENT_TOWER_OCCUPY_APPLY).iSlotID);
        Battle(() =>
        {
            server.Send(MAIN_G_FIGHTING_EVENT, SUB_G_TOWER_CP_PASS_PVP, new byte[8]);
            server.Send(MAIN_G_ELEMENT_TOWER, SUB_G_ELEMENT_TOWER_OCCUPY_SUC, new CMD_G_ElementFloorOccupySuc { iFoor = 3, iSlot = 1, costRes = Gold(900) });
        });
        Assert.True(cp3.IsMySlot(1));
        Assert.Equal(900, TownMain.MasterInfo.iGold);
    }
}
