/*
 * Drives UI widgets, panels, the game connection and static game tables through a fixture that
 * resets the scene and steps frames, then asserts on labels, sprites, found objects and packets.
 * Receiver is the target that buttons and message boxes call back by method name. Recorder is a
 * network handler that captures the decoded packets for one message pair. Each test begins with
 * GameFixture.Reset or GameFixture.StartGame, and the connection tests end with Reset so no server
 * or static state reaches the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// OnPick is never called directly here: tests pass its name as a string along with a parameter.
/// m_param shows which parameter arrived and m_iCalls shows how many calls came, which lets the
/// cancel case prove that no call was made.
/// </summary>
public class Receiver : MonoBehaviour
{
    public object m_param;
    public int m_iCalls;

    void OnPick(object param)
    {
        m_param = param;
        m_iCalls++;
    }
}

/// <summary>
/// Registers in Awake for one main/sub pair, so it must exist before the packets it should see are
/// read; each handled message is appended, keeping arrival order.
/// </summary>
public class Recorder : GameMsgHandler
{
    public List<CMD_Net_Mes> m_Got = new List<CMD_Net_Mes>();

    void Awake()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        m_Got.Add(netData);
    }
}

public class RuntimeTests
{
    [Fact]
    public void LabelButtonShowsItsTextAndSendsItsFunction()
    {
        GameFixture.Reset();
        Receiver recv = new GameObject("Recv").AddComponent<Receiver>();
        LabelButton button = null;
        // Create hands the spawned object to a callback, and the next line uses button at once, so
        // the callback has to run before Create returns or Init would be called on null.
        LabelButton.Create(new GameObject("Grid"), "DynamicPrefabs/ElemTower/LabelButton", go => button = go.GetComponent<LabelButton>());
        button.Init("第1条战报", recv.gameObject, "OnPick", 7);
        GameFixture.Step();

        // The label is read by its scene path under the Grid parent, and touching the inner button
        // must pass the stored parameter 7 to OnPick.
        Assert.Equal("第1条战报", GameFixture.Text("Grid/LabelButton/m_lbTip"));
        UICamera.Touch(button.m_bt);
        Assert.Equal(7, recv.m_param);
    }

    [Fact]
    public void EffectButtonFollowsPressAndEnable()
    {
        GameFixture.Reset();
        GameObject go = new GameObject("Button");
        EffectButton button = go.AddComponent<EffectButton>();
        button.target = go.AddComponent<UISprite>();
        button.normalSprite = "bt_n";
        button.pressedSprite = "bt_p";
        button.greySprite = "bt_g";
        button.pressEffect = new GameObject("Press");
        button.nomalEffect = new GameObject("Normal");
        GameFixture.Step();

        // Pressing down swaps in pressedSprite and shows pressEffect, and releasing restores
        // normalSprite and hides it; after SetEnabled(false), a touch must leave greySprite in
        // place.
        UICamera.Notify(go, "OnPress", true);
        Assert.Equal("bt_p", button.target.spriteName);
        Assert.True(button.pressEffect.activeSelf);
        UICamera.Notify(go, "OnPress", false);
        Assert.Equal("bt_n", button.target.spriteName);
        Assert.False(button.pressEffect.activeSelf);

        button.SetEnabled(false);
        UICamera.Touch(go);
        Assert.Equal("bt_g", button.target.spriteName);
        button.SetNomalEffect(false);
        Assert.False(button.nomalEffect.activeSelf);
        button.SetNomalEffect(true);
        Assert.True(button.nomalEffect.activeSelf);
    }

    [Fact]
    public void BtRockerPulledSpinsTheLotteryAndSpringsBack()
    {
        GameFixture.Reset();
        LotteryActivitiesPanel.Create();
        Transform ball = GameObject.Find("LotteryActivitiesPanel/Ball").transform;
        Transform pole = ball.Find("Lever/nomalEffect");
        GameFixture.Step();

        // Pulling the ball down to -150 flips the pole's y scale to -1 and touching the lever
        // records one draw. After 100 frames the ball must be back within 1 of zero, with the
        // scale restored to 1.
        ball.localPosition = new Vector3(0, -150, 0);
        GameFixture.Step();
        Assert.Equal(-1f, pole.localScale.y);
        UICamera.Touch(ball.Find("Lever").gameObject);
        Assert.Equal("第1次抽奖", GameFixture.Text("LotteryActivitiesPanel/m_lbResult"));

        GameFixture.Step(100);
        Assert.True(Math.Abs(ball.localPosition.y) < 1f);
        Assert.Equal(1f, pole.localScale.y);

        // a rocker without a pole effect
        GameObject bare = new GameObject("Bare");
        // A BtRocker under the ball with no nomalEffect child must step without logging an
        // exception.
        bare.transform.parent = ball;
        bare.AddComponent<BtRocker>();
        Assert.DoesNotContain("[Exception]", GameFixture.Log(() => GameFixture.Step()));
    }

    [Fact]
    public void TowerBasePanelOpensOnceAndClosesByExitOrBackground()
    {
        GameFixture.Reset();
        const string PATH = "DynamicPrefabs/ElemTower/TowerElemAddPanel";
        // The panel is placed at z -5. Creating it a second time destroys the first, and
        // Assert.False works on the destroyed object because Unity's bool conversion reports
        // destroyed objects as false.
        TowerBasePanel.Create(PATH, null, null);
        GameObject first = GameObject.Find("TowerElemAddPanel");
        Assert.Equal(-5f, first.transform.localPosition.z);

        TowerBasePanel.Create(PATH, null, null);
        GameFixture.Step();
        Assert.False(first);
        GameObject second = GameObject.Find("TowerElemAddPanel");
        UICamera.Touch(second.GetComponent<TowerBasePanel>().m_btExit);
        GameFixture.Step();
        Assert.Null(GameObject.Find("TowerElemAddPanel"));

        TowerBasePanel.Create(PATH, null, null);
        // Touching the background Collider closes the panel just as the exit button does, and the
        // fight record panel follows the same rule.
        UICamera.Touch(GameObject.Find("TowerElemAddPanel/Collider"));
        GameFixture.Step();
        Assert.Null(GameObject.Find("TowerElemAddPanel"));

        TowerFightRecodePanel.Create(null);
        UICamera.Touch(GameObject.Find("TowerFightRecodePanel/Collider"));
        GameFixture.Step();
        Assert.Null(GameObject.Find("TowerFightRecodePanel"));
    }

    [Fact]
    public void GameConnectionDeliversTowerPacketsBothWays()
    {
        GameServer server = GameFixture.StartGame();
        // An empty body under LOOK_FAIL is enough to raise the failure toast.
        server.Send(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FAIL, new byte[0]);
        Assert.True(GameFixture.StepUntil(() => GameFixture.Text("Toast") == "查看战报失败"));

        PlayerInfo.m_dwGameID = 42;
        // 9000000001 is above int range, so iFightingID has to carry a 64-bit value for the round
        // trip to match; dwUserID is taken from PlayerInfo.m_dwGameID.
        TowerNetMsg.SendTowerLookRecode(9000000001);
        StandInServer.Packet p = GameFixture.WaitPacket(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FIGHTING);
        CMD_G_ElementLookFighting look = Converter.Bytes2Struct<CMD_G_ElementLookFighting>(p.Data);
        Assert.Equal(42u, look.dwUserID);
        Assert.Equal(9000000001, look.iFightingID);
        GameFixture.Reset();
    }

    [Fact]
    public void GameExitRemovesTheGameObjectsAndData()
    {
        GameFixture.StartGame();
        // Seeds each static store and checks that the global objects and the login state exist, so
        // the assertions after the step show that one frame of GameExit cleared all of them and
        // closed the socket.
        SocialData.m_Friends.Add(5);
        DuplicateWorldMap.entryWorldSceneID = 3;
        ChatInput.wholeChat.Add(new WholeChat());
        SacrificeData.m_SacrificeData.Add(new CMD_G_WorshipStatusUpdate());
        Assert.NotNull(GameObject.Find("NetControl"));
        Assert.NotNull(GameObject.Find("MasterEvent"));
        Assert.NotNull(GameObject.Find("ChatEvent"));
        Assert.True(CityMain.HasLogined());

        new GameObject("GameExit").AddComponent<GameExit>();
        GameFixture.Step();
        Assert.Null(GameObject.Find("NetControl"));
        Assert.Null(GameObject.Find("MasterEvent"));
        Assert.Null(GameObject.Find("ChatEvent"));
        Assert.False(SocialData.IsFriend(5));
        Assert.Equal(0, DuplicateWorldMap.entryWorldSceneID);
        Assert.Empty(ChatInput.wholeChat);
        Assert.Empty(SacrificeData.m_SacrificeData);
        Assert.False(CityMain.HasLogined());
        Assert.Equal(NetState.NSClosed, HandleGameNetMessage.Socket.GetNetState());
        GameFixture.Reset();
    }

    [Fact]
    public void TableLookupFindsRowsAndLeavesMissesUntouched()
    {
        GameFixture.Reset();
        InitLoginScenes.GetNetLogin();
        G_ItemBase item = new G_ItemBase();
        // GetItemBase returns whether the row exists and fills the ref struct only on a hit; on a
        // miss the caller's values (iTID -1, null szName) stay as they were.
        Assert.True(ScriptInfo.GetItemBase(1001, ref item));
        Assert.Equal("金币袋", Converter.RealTrim(item.szName));

        G_ItemBase missing = new G_ItemBase { iTID = -1 };
        Assert.False(ScriptInfo.GetItemBase(999999, ref missing));
        Assert.Equal(-1, missing.iTID);
        Assert.Null(missing.szName);
        G_SkillMain skill = new G_SkillMain();
        // GetSkillMain and GetFightingScene report with an int instead, 1 for a found row and 0
        // for none: scene (1, 2, 0) exists with iOpenGrade 3, while (1, 2, 1) does not.
        Assert.Equal(0, ScriptInfo.GetSkillMain(999999, ref skill));
        G_FightingScene scene = new G_FightingScene();
        Assert.Equal(1, ScriptInfo.GetFightingScene(1, 2, 0, ref scene));
        Assert.Equal(3, scene.iOpenGrade);
        Assert.Equal(0, ScriptInfo.GetFightingScene(1, 2, 1, ref scene));
    }

    [Fact]
    public void WindowReplacesTheCurrentOne()
    {
        GameFixture.Reset();
        // Creating the window that is already current keeps the same instance, a different window
        // destroys the previous one, and the new window's exit button clears MasterWnd.Wnd.
        MasterWnd.Create("WndDaily");
        MasterWnd daily = MasterWnd.Wnd;
        MasterWnd.Create("WndDaily");
        Assert.Same(daily, MasterWnd.Wnd);

        LotteryActivitiesPanel.Create();
        GameFixture.Step();
        Assert.False(daily);
        Assert.Null(GameObject.Find("WndDaily"));
        Assert.NotNull(MasterWnd.GetInstance<LotteryActivitiesPanel>());

        UICamera.Touch(GameObject.Find("LotteryActivitiesPanel/ButtonExit"));
        GameFixture.Step();
        Assert.Null(MasterWnd.Wnd);
        Assert.Null(GameObject.Find("LotteryActivitiesPanel"));
    }

    [Fact]
    public void MessageBoxConfirmReachesItsTargetWithItsParam()
    {
        GameFixture.Reset();
        Receiver recv = new GameObject("Recv").AddComponent<Receiver>();
        // The message is split at '&' into a title and a body. OK passes 11 to OnPick and closes
        // the box; Cancel closes the second box without a call, so m_iCalls stays at the 1 from
        // the first box.
        MessageBox.Show(MessageBox.MB.CONFIRM, "转让首领&是否转让？", recv.gameObject, "OnPick", 11, null, null);
        Assert.Equal("转让首领", GameFixture.Text("MessageBox/m_lbTitle"));
        Assert.Equal("是否转让？", GameFixture.Text("MessageBox/m_lbText"));
        UICamera.Touch(GameObject.Find("MessageBox/m_btOK"));
        GameFixture.Step();
        Assert.Equal(11, recv.m_param);
        Assert.Null(GameObject.Find("MessageBox"));

        MessageBox.Show(MessageBox.MB.CONFIRM, "逐出战队&是否逐出？", recv.gameObject, "OnPick", 12);
        UICamera.Touch(GameObject.Find("MessageBox/m_btCancel"));
        GameFixture.Step();
        Assert.Equal(1, recv.m_iCalls);
        Assert.Null(GameObject.Find("MessageBox"));
    }

    [Fact]
    public void ToastsShowOneAfterAnotherForTheirTime()
    {
        GameFixture.Reset();
        // Toasts queue: the second waits while the first is shown, after 50 frames the second is
        // showing, and after 50 more no toast object remains.
        Toast.Show("一");
        Toast.Show("二");
        Assert.Equal("一", GameFixture.Text("Toast"));
        GameFixture.Step(50);
        Assert.Equal("二", GameFixture.Text("Toast"));
        GameFixture.Step(50);
        Assert.Null(GameObject.Find("Toast"));
    }

    [Fact]
    public void PacketSplitOverTwoReadsArrivesWhole()
    {
        GameServer server = GameFixture.StartGame();
        Recorder rec = new GameObject("Recorder").AddComponent<Recorder>();
        // data holds bytes 1 to 10. The first read carries only 7 bytes of its frame and must
        // produce no message. The second read holds the rest plus a whole one-byte frame, and both
        // must come out in order, the first with dwDataSize 10.
        byte[] data = Enumerable.Range(1, 10).Select(i => (byte)i).ToArray();
        byte[] packet = StandInServer.Frame((uint)CMD_GAME.MAIN_G_TOP_ENV, (uint)CMD_GAME.SUB_G_TOP_VIEW_USER, data);
        byte[] next = StandInServer.Frame((uint)CMD_GAME.MAIN_G_TOP_ENV, (uint)CMD_GAME.SUB_G_TOP_VIEW_USER, new byte[] { 99 });

        server.SendRaw(packet.Take(7).ToArray());
        // The condition never holds, so this just runs frames up to the limit of 10, giving the
        // partial frame time to be handled too early.
        GameFixture.StepUntil(() => false, 10);
        Assert.Empty(rec.m_Got);
        server.SendRaw(packet.Skip(7).Concat(next).ToArray());
        Assert.True(GameFixture.StepUntil(() => rec.m_Got.Count == 2));
        Assert.Equal(data, rec.m_Got[0].byteData);
        Assert.Equal(10u, rec.m_Got[0].dwDataSize);
        Assert.Equal(new byte[] { 99 }, rec.m_Got[1].byteData);
        GameFixture.Reset();
    }
}
