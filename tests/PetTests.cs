using System.Linq;
using UnityEngine;
using Xunit;
using G = CMD_GAME;

public class PetTests
{
    const string GAIN = "PanelUI 2 MessageBox/WndPetGain";
    static GameServer m_server;

    static PetInfo Pet(int form, int grade, int skill2 = 0)
    {
        return new PetInfo { iPetID = 1041, iChangeID = form, iGrade = grade, iSkillID = new[] { 0, 0, skill2, 0, 0, 0 } };
    }

    static void SetPet(PetInfo info, params int[] forms)
    {
        PetData.myData = new PetData { petInfo = info };
        PetData.myData.changeIDList.AddRange(forms);
    }

    static void Start()
    {
        m_server = GameFixture.StartGame();
        new GameObject("PanelUI 2 MessageBox");
    }

    static void Push<T>(G sub, T msg, G main = G.MAIN_G_PET_EVENT_CITY) where T : struct
    {
        m_server.Send(main, sub, msg);
    }

    static T Sent<T>(G sub) where T : struct
    {
        return Converter.Bytes2Struct<T>(m_server.WaitFor(G.MAIN_G_PET_EVENT_CITY, sub).Data);
    }

    // the toast on screen, taken down after reading
    public static string TakeToast()
    {
        GameFixture.StepUntil(() => GameObject.Find("Toast") != null, 100);
        string text = GameObject.Find("Toast").GetComponent<Toast>().m_lbText.text;
        Toast.Dequeue();
        GameFixture.Step();
        return text;
    }

    static string Toasts(int n)
    {
        return string.Join(",", Enumerable.Range(0, n).Select(i => TakeToast()));
    }

    static T Wnd<T>() where T : MasterWnd
    {
        return MasterWnd.GetInstance<T>();
    }

    [Fact]
    public void PetMessagesFromTheServer()
    {
        Start();
        Push(G.SUB_G_PET_INFO, Pet(1, 2, 3101), G.MAIN_G_ENTER_ENV);
        m_server.Send(G.MAIN_G_ENTER_ENV, G.SUB_G_PET_CHANGE_INFO, new byte[] { 1, 0, 0, 0, 2, 0, 0, 0, 1, 0, 0, 0 });
        Assert.True(GameFixture.StepUntil(() => PetData.myData.changeIDList.Count == 2));
        Assert.Equal(2, PetData.myData.petInfo.iGrade);

        Push(G.SUB_G_PET_CHANGE_INFO, new CMD_G_PetChangeId { iID = 3 });
        Assert.True(GameFixture.StepUntil(() => GameObject.Find(GAIN) != null));
        Assert.Equal(new[] { 1, 2, 3 }, PetData.myData.changeIDList);
        Assert.Equal("雷霆幼龙", GameObject.Find(GAIN).GetComponent<WndPetGain>().lbName.text);

        MasterWnd.Create("Pet/WndPetUpgrade");
        Push(G.SUB_G_PET_UP_GRADE_RETURN, new CMD_G_PetUpGradeReturn { iExp = 30, iGrade = 3 });
        Assert.True(GameFixture.StepUntil(() => PetData.myData.petInfo.iGrade == 3));
        Assert.Equal("LV.3 经验:30", Wnd<WndPetUpgrade>().lbGrade.text + " " + Wnd<WndPetUpgrade>().lbExp.text);

        Push(G.SUB_G_PET_UP_GRADE_FAIL, new CMD_G_PetUpGradeFail { iFailInfo = 2 });
        Push(G.SUB_G_PET_SKILL_EQUIP_FAIL, new CMD_G_PetSkillEquipFail { iFailInfo = 3 });
        Push(G.SUB_G_PET_CHANGE_FAIL, new CMD_G_PetChangeFail { iFailInfo = 2 });
        Push(G.SUB_G_PET_SKILL_EQUIP_RETURN, new CMD_G_PetSkillEquipReturn { iSkillID = 3101, iSkillBar = 2 });
        Push(G.SUB_G_PET_SKILL_EQUIP_RETURN, new CMD_G_PetSkillEquipReturn { iSkillID = 3001, iSkillBar = 3 });
        Push(G.SUB_G_PET_CHANGE_RETURN, new CMD_G_PetChange { iChangeID = 2 });
        Assert.Equal("宠物口粮不足,技能栏尚未开启,还没有获得该幻化,替换失败,替换成功,幻化成功", Toasts(6));
        Assert.Equal("3001 2", PetData.myData.petInfo.iSkillID[3] + " " + PetData.myData.petInfo.iChangeID);

        PetMessage.SendChange(3);
        PetMessage.SendUpgrade(5001, 2);
        PetMessage.SendSkill(2001, 4);
        CMD_G_PetChange change = Sent<CMD_G_PetChange>(G.SUB_G_PET_CHANGE);
        Assert.Equal(new[] { PlayerInfo.m_dwGameID, 3u }, new[] { change.dwUserID, (uint)change.iChangeID });
        Assert.Equal(2, Sent<CMD_G_PetUpGrade>(G.SUB_G_PET_UP_GRADE).iNum);
        Assert.Equal(4, Sent<CMD_G_PetSkillEquip>(G.SUB_G_PET_SKILL_EQUIP).iSkillBar);
    }

    [Fact]
    public void PetWindowShowsThePetAndOpensItsWindows()
    {
        GameFixture.Reset();
        SetPet(Pet(1, 2, 3101), 1, 2);
        WndPet.Create();
        GameFixture.Step();
        WndPet wnd = Wnd<WndPet>();
        Assert.Equal("[6d5f2c]生命:560\n[6d5f2c]攻击:68\n[6d5f2c]防御:45\n[6d5f2c]速度:1.5", wnd.lbBaseInfo.text);
        Assert.Equal("10%\n5%\n5%\n2% 火焰幼龙\nLV.2", wnd.lbAddInfo.text + " " + wnd.lbName.text);
        Assert.Equal("mo1041 daiji_", wnd.spPet.atlas.name + " " + wnd.spPet.GetComponent<UISpriteAnimationEx>().namePrefix);
        Assert.Equal("sk_31 sk_41", wnd.inbornSkillSlots[1].spIcon.spriteName + " " + wnd.passiveSkillSlots[0].spIcon.spriteName);
        Assert.False(wnd.passiveSkillSlots[1].spIcon.gameObject.activeSelf);

        UICamera.Touch(wnd.buttonChange);
        GameFixture.Step();
        Assert.IsType<WndPetChange>(MasterWnd.Wnd);
        UICamera.Touch(GameObject.Find("WndPetChange/ButtonExit"));
        GameFixture.Step();
        UICamera.Touch(Wnd<WndPet>().buttonUpgrade);
        Assert.IsType<WndPetUpgrade>(MasterWnd.Wnd);
    }

    [Fact]
    public void FormChangeWindowSelectsAndChangesForms()
    {
        Start();
        SetPet(Pet(2, 2), 1, 2, 3);
        MasterWnd.Create("Pet/WndPetChange");
        GameFixture.Step();
        WndPetChange wnd = Wnd<WndPetChange>();
        PetHeadSlot[] slots = wnd.goPetList.GetComponentsInChildren<PetHeadSlot>();
        Assert.Equal(new[] { 0f, 100f, 200f }, slots.Select(s => s.transform.localPosition.x));
        Assert.Equal(new[] { true, false, false }, slots.Select(s => s.goSelect.activeSelf));
        Assert.Equal(new[] { false, true, false }, slots.Select(s => s.goInUse.activeSelf));
        Assert.Equal("火焰幼龙 攻击时有几率造成灼烧伤害 sk_31", wnd.lbName.text + " " + wnd.lbSkillInfo.text + " " + wnd.spPassiveSkill.spriteName);

        UICamera.Touch(slots[2].gameObject);
        Assert.Equal("雷霆幼龙", wnd.lbName.text);
        Assert.Equal(new[] { false, false, true }, slots.Select(s => s.goSelect.activeSelf));
        Assert.Equal("生命加成：     2%\n攻击加成：     2%\n防御加成：     10%\n速度加成：     10%", wnd.lbAttr.text);

        UICamera.Touch(wnd.buttonChange);
        Assert.Equal(3, Sent<CMD_G_PetChange>(G.SUB_G_PET_CHANGE).iChangeID);
        Push(G.SUB_G_PET_CHANGE_RETURN, new CMD_G_PetChange { iChangeID = 3 });
        Assert.True(GameFixture.StepUntil(() => slots[2].goInUse.activeSelf && !slots[1].goInUse.activeSelf));
        UICamera.Touch(GameObject.Find("WndPetChange/ButtonExit"));
        Assert.IsType<WndPet>(MasterWnd.Wnd);
    }

    [Fact]
    public void NewPetWindowOpensThePetWindowAfterTheFirstPet()
    {
        Start();
        Push(G.SUB_G_PET_INFO, Pet(1, 1));
        Assert.True(GameFixture.StepUntil(() => GameObject.Find(GAIN) != null));
        GameFixture.Step();
        WndPetGain gain = GameObject.Find(GAIN).GetComponent<WndPetGain>();
        Assert.Equal("火焰幼龙 daiji_", gain.lbName.text + " " + gain.spPet.GetComponent<UISpriteAnimationEx>().namePrefix);
        UICamera.Touch(gain.btOK);
        GameFixture.Step();
        Assert.Null(GameObject.Find(GAIN));
        Assert.IsType<WndPet>(MasterWnd.Wnd);

        MasterWnd.Wnd.OnButtonExit(null);
        WndPetGain.Create(2);
        GameFixture.Step();
        UICamera.Touch(GameObject.Find(GAIN + "/btExit"));
        GameFixture.Step();
        Assert.Null(GameObject.Find(GAIN));
        Assert.Null(MasterWnd.Wnd);
    }

    [Fact]
    public void FormOrSkillMissingAndFormOwnedAgain()
    {
        Start();
        SetPet(Pet(9, 2, 9999), 9, 1);
        WndPet.Create();
        Assert.StartsWith("[6d5f2c]生命:560", Wnd<WndPet>().lbBaseInfo.text);
        Assert.Equal("", Wnd<WndPet>().lbAddInfo.text + Wnd<WndPet>().lbName.text);
        PetData.myData.petInfo.iChangeID = 1;
        MasterWnd.Wnd.OnButtonExit(null);
        WndPet.Create();
        Assert.Equal("火焰幼龙\nLV.2", Wnd<WndPet>().lbName.text);
        Assert.True(string.IsNullOrEmpty(Wnd<WndPet>().passiveSkillSlots[0].spIcon.spriteName));
        MasterWnd.Create("Pet/WndPetChange");
        Assert.Equal("", Wnd<WndPetChange>().lbSkillInfo.text + Wnd<WndPetChange>().lbAttr.text);

        Push(G.SUB_G_PET_CHANGE_INFO, new CMD_G_PetChangeId { iID = 1 });
        Push(G.SUB_G_PET_INFO, Pet(9, 1));
        Assert.True(GameFixture.StepUntil(() => PetData.myData.petInfo.iGrade == 1));
        Assert.Equal(new[] { 9, 1 }, PetData.myData.changeIDList);
    }
}
