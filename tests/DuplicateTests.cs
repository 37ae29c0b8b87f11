/*
 * Checks how dungeon messages from the server change client state. Helpers serialise structs and
 * ints and build the scenario packet, whose body can be compressed with liblzf. Push sends a
 * packet, then steps until a condition holds and fails if it never does. Start resets the dungeon
 * statics that the tests read. m_Server is an instance field, and xUnit makes a new instance for
 * each test. The tests cover scenario parsing and its length checks, error toasts and buy prompts,
 * battle loading once every fight message has arrived, and raid progress and speed-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static CMD_GAME;

public class DuplicateTests
{
    const CMD_GAME DUP = MAIN_G_DUPLICATE_EVENT, FIGHT = MAIN_G_FIGHTING_EVENT, ENV = MAIN_G_ENTER_ENV;
    GameServer m_Server;

    /// <summary>
    /// Structs are serialised one after another with no padding between them.
    /// </summary>
    static byte[] B<T>(params T[] s) where T : struct { return s.SelectMany(x => Converter.Struct2Bytes(x)).ToArray(); }
    static byte[] I(params int[] v) { return v.SelectMany(BitConverter.GetBytes).ToArray(); }
    static SceneInfo Scene(int scene, int diff, int star) { return new SceneInfo { iWorldID = 1, iSceneID = scene, iDifficulty = diff, iSceneStar = star }; }
    static int Star(int scene, int diff) { return DuplicateScenario.mSceneInfoEx[scene][diff].sceneInfo.iSceneStar; }
    static string Box() { return GameFixture.Text("MessageBox/m_lbText"); }
    static string State() { return GameFixture.Text("WndTrusteeship/m_lbState"); }

    // liblzf format: literal runs, and a repeated byte as a back-reference to the byte before
    static byte[] Lzf(byte[] src)
    {
        List<byte> o = new List<byte>();
        for (int i = 0, lit = -1; i < src.Length;)
        {
            int run = 0;
            while (i > 0 && i + run < src.Length && run < 264 && src[i + run] == src[i - 1]) run++;
            // Back-references shorter than 3 bytes are not valid in liblzf, so shorter runs stay
            // literals.
            if (run >= 3)
            {
                // The offset is zero, so the copy starts one byte back. A length field of run − 2
                // fits 3 to 8 bytes; 9 or more uses field 7 plus an extra byte of run − 9. For
                // example, a run of 12 gives the bytes 224, 3, 0.
                o.AddRange(run >= 9 ? new byte[] { 7 << 5, (byte)(run - 9), 0 } : new byte[] { (byte)((run - 2) << 5), 0 });
                i += run;
                lit = -1;
                continue;
            }
            // A literal control byte holds count − 1, and 31 means 32 literals, the maximum, so a
            // new control byte is started. A back-reference also resets lit to −1. For example,
            // {5,5,5,5} encodes as {0,5,32,0}.
            if (lit < 0 || o[lit] == 31) { lit = o.Count; o.Add(0); } else o[lit]++;
            o.Add(src[i++]);
        }
        return o.ToArray();
    }

    static byte[] Scenario(bool compress, int buy, int reward, int scene, byte[] body)
    {
        // The header gives the byte sizes of the buy-count, reward and scene sections in the body
        // that follows.
        return B(new CMD_G_SceneInfo { bCompress = (byte)(compress ? 1 : 0), iBuyFightingSize = buy, iRewardSize = reward, iSceneSize = scene }).Concat(compress ? Lzf(body) : body).ToArray();
    }

    void Start()
    {
        m_Server = GameFixture.StartGame();
        // Resets the world, scene and difficulty selections to 0, because the tests index scenes
        // and reward IDs from these.
        DuplicateWorldMap.entryWorldSceneID = DuplicateScenario.sceneSelectID = DuplicateScenario.iDifficultyCur = 0;
        DuplicateScenario.mSceneInfoEx.Clear();
        DuplicateMessage.IsLookingFighting = Reward.isUpdate = false;
        TownMain.MasterInfo = new CMD_G_MasterData { iDiamond = 100 };
    }

    void Push(CMD_GAME main, CMD_GAME sub, byte[] data, Func<bool> until)
    {
        m_Server.Send(main, sub, data);
        // Fails the test if the condition never becomes true within StepUntil's limit.
        Assert.True(GameFixture.StepUntil(until));
    }

    void Push<T>(CMD_GAME sub, T msg, Func<bool> until) where T : struct { Push(DUP, sub, B(msg), until); }

    static void Confirm()
    {
        UICamera.Touch(GameObject.Find("MessageBox/m_btOK"));
        GameFixture.Step();
    }

    [Fact]
    public void ScenarioInfoRewardAndMarkFillDungeonData()
    {
        Start();
        // Body: buy count 3, reward pair (1, 5), then two 16-byte scenes. The sizes 4, 8 and 32
        // split it into exactly these sections.
        byte[] body = I(3, 1, 5).Concat(B(Scene(1, 0, 3), Scene(2, 1, 2))).ToArray();
        Push(ENV, SUB_G_SCENE_INFO, Scenario(true, 4, 8, 32, body), () => DuplicateData.mBuyFightingNum == 3);
        // Scenes are stored by scene ID − 1 and difficulty, so Scene(2,1,2) lands at [1][1] with 2
        // stars.
        Assert.Equal(new[] { 5, 3, 2 }, new[] { DuplicateData.GetRewardInfo(1), Star(0, 0), Star(1, 1) });
        // A single scene from the dungeon channel updates difficulty 0 of scene 2.
        Push(DUP, SUB_G_SCENE_INFO, B(Scene(2, 0, 1)), () => Star(1, 0) == 1);

        Push(SUB_G_GET_REWARD_FINISH, new CMD_G_GetRewardFinish { iReward = 7, iExperience = 90, iGold = 800, iPotential = 6, iDiamond = 40 }, () => Reward.isUpdate);
        CMD_G_MasterData m = TownMain.MasterInfo;
        // The reward finish sets the reward for the current entry world and adds the other fields
        // to the master data, which started at 0 except for 100 diamonds, now replaced by 40.
        Assert.Equal(new[] { 7, 90, 800, 6, 40 }, new[] { DuplicateData.GetRewardInfo(DuplicateWorldMap.entryWorldSceneID), m.iGradeXp, m.iGold, m.iPotential, m.iDiamond });

        MasterWnd.Create("Duplicate/WndEnemyInfo");
        GameObject strategy = MasterWnd.GetInstance<WndEnemyInfo>().m_btStrategy;
        Assert.False(strategy.activeSelf);
        DuplicateScenario.iDifficultyCur = 1;
        // The mark bytes are indexed by difficulty. Index 1 is 1, so the strategy button appears
        // at difficulty 1.
        Push(SUB_G_FIGHTING_MARK, new CMD_G_MarkInfo { bLookFighting = new byte[] { 0, 1 } }, () => strategy.activeSelf);
    }

    [Fact]
    public void ShortScenarioPacketsStopAtEachLengthCheck()
    {
        Start();
        byte[] body = I(9, 4, 6).Concat(B(Scene(1, 0, 3))).ToArray();
        // buy, reward, scene sizes, bytes sent; then the buy count, reward and star that stay applied
        int[][] cases = { new[] { 4, 8, 16, 5, 0, 0, 0 }, new[] { 3, 8, 16, 41, 0, 0, 0 }, new[] { 40, 8, 16, 41, 0, 0, 0 },
            new[] { 4, 7, 16, 41, 9, 0, 0 }, new[] { 4, 32, 0, 41, 9, 0, 0 }, new[] { 4, 8, 8, 41, 9, 6, 0 },
            new[] { 4, 8, 32, 41, 9, 6, 0 }, new[] { 4, 8, 16, 41, 9, 6, 3 } };
        foreach (int[] c in cases)
        {
            DuplicateData.mBuyFightingNum = 0;
            // Reward ID 4 and the buy count are reset for each case, so a value can only come from
            // the packet under test.
            DuplicateData.SetRewardInfo(4, 0);
            DuplicateScenario.mSceneInfoEx.Clear();
            m_Server.Send(ENV, SUB_G_SCENE_INFO, Scenario(false, c[0], c[1], c[2], body).Take(c[3]).ToArray());
            // Messages are handled in order, so once this scene-5 packet has filled the list to 5
            // entries, the truncated packet before it has been handled.
            Push(DUP, SUB_G_SCENE_INFO, B(Scene(5, 1, 1)), () => DuplicateScenario.mSceneInfoEx.Count == 5);
            Assert.Equal(c.Skip(4), new[] { DuplicateData.mBuyFightingNum, DuplicateData.GetRewardInfo(4), Star(0, 0) });
        }
    }

    [Fact]
    public void SceneErrorsShowTheirToastsAndPopups()
    {
        Start();
        DuplicateScenario.sceneSelectID = 1;
        TownMain.MasterInfo.iDiamond = 5;
        string[] toasts = { "食物不足", "道具不足", "开启条件不足", "数据错误", "领主达到15级开启黑风谷副本", "需要领主等级3级开启", "请先完成任务攻破青石村", "请先通过该副本的较低难度", "该副本当天挑战已达上限", "请先通过上一个副本青石村" };
        int[] codes = { 0, 2, 3, 6, 7, 8, 10, 11, 12, 13 };
        for (int i = 0; i < codes.Length; i++)
        {
            DuplicateWorldMap.entryIDTemp = 1;
            Push(SUB_G_SCENE_ERROR, new CMD_G_ErrorScene { cbErrorScene = (byte)codes[i], iTaskID = 2 }, () => GameFixture.Text("Toast") == toasts[i]);
            // Codes 3, 7 and 8 are expected to reset entryIDTemp to 0; the other codes leave it at
            // 1.
            Assert.Equal(i == 2 || i == 4 || i == 5 ? 0 : 1, DuplicateWorldMap.entryIDTemp); // back to the current world
        }
        Push(SUB_G_SCENE_ERROR, new CMD_G_ErrorScene { cbErrorScene = (byte)ENUM_DUPLICATE.ERROR_PPHYSICAL, iDiamod = 20 }, () => Box() == "体力不足，是否花费20钻石购买体力？");
        Confirm();
        // Confirming the stamina prompt sends a stamina purchase even though only 5 diamonds are
        // held.
        Assert.NotNull(GameFixture.WaitPacket(MAIN_G_MARKET_EVENT_CITY, SUB_G_MARKET_BUY_STATMINA));
        Push(SUB_G_SCENE_ERROR, new CMD_G_ErrorScene { cbErrorScene = (byte)ENUM_DUPLICATE.ERROR_NO_NUM, iDiamod = 30 }, () => Box() == "是否花费30钻石购买挑战次数？");
        Confirm();
        // The 30-diamond prompt exceeds the 5 diamonds held, so confirming it opens the recharge
        // prompt.
        Assert.Equal("钻石不足，请前往充值", Box());
        Confirm();
        Push(SUB_G_SCENE_ERROR, new CMD_G_ErrorScene { cbErrorScene = (byte)ENUM_DUPLICATE.ERROR_DIAMOD }, () => Box() == "钻石不足，请前往充值");
        Confirm();

        MasterWnd.Create("Duplicate/WndEnemyInfo");
        CMD_GAME market = MAIN_G_MARKET_EVENT_CITY, buy = SUB_G_MARKET_BUY_STATMINA_SUC;
        Push(market, buy, B(new CMD_G_BuyStatminaSuc { iStatmina = 120, iDiamod = 2 }), () => GameFixture.Text("WndEnemyInfo/m_lbStamina") == "体力：120");
        // A stamina purchase sets the diamond count to the value in the packet.
        Assert.Equal(2, TownMain.MasterInfo.iDiamond);
        Push(market, buy, B(new CMD_G_BuyStatminaSuc { cbBuySuc = (byte)ENUM_BuyStatmina.BUYSTATMINA_NO_NUM }), () => Box() == "购买体力次数已达上限！");
        Push(SUB_G_DUPLICATE_MASTER_DATA, new CMD_G_DuplicateMasterData { iExperience = 1, iGold = 2, iDiamond = 3, iPotential = 4, iSkillPoint = 5, iStamina = 6, iFood = 7 }, () => TownMain.MasterInfo.iFood == 7);
        CMD_G_MasterData m = TownMain.MasterInfo;
        // The duplicate master data overwrites these master fields, with iSkillPoint stored in
        // iSkillSoul.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { m.iGradeXp, m.iGold, m.iDiamond, m.iPotential, m.iSkillSoul, m.iStamina });
    }

    void SendFight(byte tag, params CMD_GAME[] subs)
    {
        foreach (CMD_GAME sub in subs)
            m_Server.Send(FIGHT, sub, new byte[] { tag });
    }

    [Fact]
    public void BattleMessagesInAnyOrderLoadTheBattleOrReplay()
    {
        Start();
        DuplicateData.SetSceneInfo(Scene(1, 0, 2));
        SendFight(1, SUB_G_FIGHTING_INFO_PVE, SUB_G_FIGHTING_REWARD, SUB_G_MOSTER_INFO);
        // Steps 20 times with a condition that never holds, as a fixed wait. Without the master
        // packet, no battle loads.
        GameFixture.StepUntil(() => false, 20);
        Assert.Null(GameObject.Find("LoadBattle"));
        SendFight(1, SUB_G_FIGHTING_MASTER);
        // Once all four messages are in, in any order, the Battle level and the loader appear.
        Assert.True(GameFixture.StepUntil(() => Application.loadedLevelName == "Battle" && GameObject.Find("LoadBattle") != null));
        Assert.Equal(BattleMain.BattleType.Duplicate, BattleMain.m_BattleType);
        Assert.True(BattleMain.m_bScenarioPassed && BattleMain.m_StarMax == 6 && BattleMain.m_iSceneBg == 1 && TeamDuplicateMessage.mIsBattle);
        Assert.Equal(MasterData.MasterStatus.STAT_BATTLE, MasterData.Status);

        GameObject.Destroy(GameObject.Find("LoadBattle"));
        GameFixture.Step();
        DuplicateMessage.IsLookingFighting = true;
        // With IsLookingFighting set, the same set of messages loads a replay. Its data is the
        // look-info packet's tag 2.
        SendFight(2, SUB_G_FIGHTING_INFO_LOOK, SUB_G_FIGHTING_MASTER, SUB_G_MOSTER_INFO);
        Assert.True(GameFixture.StepUntil(() => GameObject.Find("LoadBattle") != null));
        Assert.Equal(BattleMain.BattleType.Replay, BattleMain.m_BattleType);
        Assert.Equal(2, BattleMain.m_FightData.byteData[0]);

        Push(FIGHT, SUB_G_FIGHTING_ERROR, new byte[0], () => Box() == "战斗加载错误！");
        // A fight error returns the master status to town and shows a prompt.
        Assert.Equal(MasterData.MasterStatus.STAT_TOWN, MasterData.Status);
        Confirm();
        Push(DUP, SUB_G_NO_FIGHTING_RECORD, new byte[0], () => Box() == "该副本目前尚未有攻略。");
    }

    [Fact]
    public void RaidRecordRewardsAndDiamondSpeedUp()
    {
        Start();
        EnterGame.mIsFirstEntry = false;
        MasterWnd.Create("Duplicate/DuplicateScenario");
        // The record shows raid 1 of 3 with 60 seconds left.
        Push(SUB_G_RAIDS_RECORD, new CMD_G_RaidsRecord { iAllTime = 3, iCurrentTime = 1, lTime = 60, iWorldID = 1, iSceneID = 1 }, () => State() == "扫荡中 1/3，剩余60秒");

        CMD_G_RaidsReward r1 = new CMD_G_RaidsReward { iCurrentTime = 1, lTime = 30, iGold = 10, iExperience = 5 };
        CMD_G_RaidsReward r2 = new CMD_G_RaidsReward { iCurrentTime = 2, lTime = 0, iGold = 12, iExperience = 6 };
        Push(DUP, SUB_G_RAIDS_REWARD, B(r1, r2), () => State() == "扫荡结束 3/3");
        // Each reward's iCurrentTime is shown plus one, so rewards 1 and 2 are listed as the
        // second and third raids, and lTime 0 ends the raid at 3/3.
        Assert.Equal("第2次扫荡：金币+10，经验+5\n第3次扫荡：金币+12，经验+6", GameFixture.Text("WndTrusteeship/Left - Tips/Frame"));

        // Runs with 100 and then 10 diamonds, as 10 − 90 ends the loop. A negative cost of −20 is
        // shown as 20. Only the first confirm can pay, so the second leads to the recharge prompt.
        for (int diamond = 100; diamond > 0; diamond -= 90)
        {
            TownMain.MasterInfo.iDiamond = diamond;
            Push(SUB_G_RAIDS_SPEED_DIAMOD, new CMD_G_RaidsSpeedDiamod { iDiamod = -20 }, () => Box() == "是否花费20钻石，立刻完成扫荡");
            Confirm();
        }
        Assert.Equal(-20, Converter.Bytes2Struct<CMD_G_RaidsSpeed>(GameFixture.WaitPacket(DUP, SUB_G_RAIDS_SPEED).Data).iDiamod);
        // Exactly one speed-up request is sent, the one from the funded pass.
        Assert.Single(m_Server.Received, p => p.SubID == (uint)SUB_G_RAIDS_SPEED);
        Assert.Equal("钻石不足，请前往充值", Box());

        Push(SUB_G_RAIDS_SPEED_INFO, new CMD_G_RaidsInfo { iSpeedInfo = (int)ENUM_RaidSpeed.RAIDSPEED_BAG }, () => GameFixture.Text("Toast") == "扫荡加速失败，背包格子不足");
        // A speed-up failure for lack of bag space stops the trusteeship.
        Assert.Equal(TrusteeshipState.STOP, DuplicateData.mTrusteeship.mState);
        Push(SUG_G_RAIDS_FAIL, new CMD_G_RaidsFail { iFailReason = (int)ENUM_RaidFail.RAID_DATA }, () => State() == "");
        WndTrusteeship.mCount = 4;
        // With the count set to 4, a successful raid start shows 0 of 4 and the 90 seconds from
        // the packet.
        Push(SUB_G_RAIDS_SUC, new CMD_G_RaidsSuc { lTime = 90 }, () => State() == "扫荡中 0/4，剩余90秒");
    }
}
