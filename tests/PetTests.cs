/*
 * Checks pet data and pet windows as game-server packets arrive and as the windows are touched.
 * Start connects a GameServer through GameFixture and creates the "PanelUI 2 MessageBox" object
 * that the gain window is found under. Push sends a struct as a packet, under the pet main id
 * unless told otherwise, and Sent reads back what the client sent. SetPet replaces PetData.myData
 * directly. TakeToast is public because MasterTests reads toasts through it.
 */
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
        // skill2 fills index 2 of the six skill slots, and the others stay 0.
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
        // The new GameObject goes into the scene, so GAIN can find the gain window beneath it.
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
        // This waits up to 100 frames, then reads the text. Dequeue plus a Step removes the toast
        // so the next call sees the next one. If no toast appeared, Find returns null and the read
        // throws.
        GameFixture.StepUntil(() => GameObject.Find("Toast") != null, 100);
        string text = GameObject.Find("Toast").GetComponent<Toast>().m_lbText.text;
        Toast.Dequeue();
        GameFixture.Step();
        return text;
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
        // The raw change-list body gives two forms, as the Count check shows, and the pet info
        // keeps grade 2.
        m_server.Send(G.MAIN_G_ENTER_ENV, G.SUB_G_PET_CHANGE_INFO, new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 });
        Assert.True(GameFixture.StepUntil(() => PetData.myData.changeIDList.Count == 2));
        Assert.Equal(2, PetData.myData.petInfo.iGrade);

        // Gaining form 3 appends it and opens the gain window with that form's name.
        Push(G.SUB_G_PET_CHANGE_INFO, new CMD_G_PetChangeId { iID = 3 });
        Assert.True(GameFixture.StepUntil(() => GameObject.Find(GAIN) != null));
        Assert.Equal(new[] { 1, 2, 3 }, PetData.myData.changeIDList);
        Assert.Equal("雷霆幼龙", GameObject.Find(GAIN).GetComponent<WndPetGain>().lbName.text);

        MasterWnd.Create("Pet/WndPetUpgrade");
        // An upgrade return sets the grade, and the open WndPetUpgrade shows the new grade and
        // exp.
        Push(G.SUB_G_PET_UP_GRADE_RETURN, new CMD_G_PetUpGradeReturn { iExp = 30, iGrade = 3 });
        Assert.True(GameFixture.StepUntil(() => PetData.myData.petInfo.iGrade == 3));
        Assert.Equal("LV.3 经验:30", Wnd<WndPetUpgrade>().lbGrade.text + " " + Wnd<WndPetUpgrade>().lbExp.text);
        UICamera.Touch(Wnd<WndPetUpgrade>().buttonUpgrade);
        CMD_G_PetUpGrade up = Sent<CMD_G_PetUpGrade>(G.SUB_G_PET_UP_GRADE);
        // Upgrading sends item 5001 with count 1 for the player's game id.
        Assert.Equal(new[] { PlayerInfo.m_dwGameID, 5001u, 1u }, new[] { up.dwUserID, (uint)up.iItemID, (uint)up.iNum });

        MasterWnd.Create("Pet/WndPetSkill");
        // Six packets are queued before any read, and TakeToast reads one toast per packet in
        // arrival order.
        Push(G.SUB_G_PET_UP_GRADE_FAIL, new CMD_G_PetUpGradeFail { iFailInfo = 2 });
        Push(G.SUB_G_PET_SKILL_EQUIP_FAIL, new CMD_G_PetSkillEquipFail { iFailInfo = 3 });
        Push(G.SUB_G_PET_CHANGE_FAIL, new CMD_G_PetChangeFail { iFailInfo = 2 });
        Push(G.SUB_G_PET_SKILL_EQUIP_RETURN, new CMD_G_PetSkillEquipReturn { iSkillID = 3101, iSkillBar = 2 });
        Push(G.SUB_G_PET_SKILL_EQUIP_RETURN, new CMD_G_PetSkillEquipReturn { iSkillID = 3001, iSkillBar = 3 });
        Push(G.SUB_G_PET_CHANGE_RETURN, new CMD_G_PetChange { iChangeID = 2 });
        Assert.Equal("宠物口粮不足,技能栏尚未开启,还没有获得该幻化,替换失败,替换成功,幻化成功", string.Join(",", Enumerable.Range(0, 6).Select(i => TakeToast())));
        // The skill list shows the two equipped skills, and the change return sets iChangeID to 2.
        Assert.Equal("狂暴\n烈焰之心\n 2", Wnd<WndPetSkill>().lbSkills.text + " " + PetData.myData.petInfo.iChangeID);

        // SendSkill copies its item id and bar straight into the equip packet.
        PetMessage.SendSkill(2001, 4);
        CMD_G_PetSkillEquip skill = Sent<CMD_G_PetSkillEquip>(G.SUB_G_PET_SKILL_EQUIP);
        Assert.Equal(new[] { 2001, 4 }, new[] { skill.iItemID, skill.iSkillBar });
    }

    [Fact]
    public void PetWindowShowsThePetAndOpensItsWindows()
    {
        GameFixture.Reset();
        SetPet(Pet(1, 2, 3101), 1, 2);
        WndPet.Create();
        GameFixture.Step();
        WndPet wnd = Wnd<WndPet>();
        // These are the stats for pet 1041 at grade 2; pet 1042 at grade 1 later shows 480 life.
        Assert.Equal("[6d5f2c]生命:560\n[6d5f2c]攻击:68\n[6d5f2c]防御:45\n[6d5f2c]速度:1.5", wnd.lbBaseInfo.text);
        Assert.Equal("10%\n5%\n5%\n2% 火焰幼龙\nLV.2", wnd.lbAddInfo.text + " " + wnd.lbName.text);
        Assert.Equal("mo1041 daiji_", wnd.spPet.atlas.name + " " + wnd.spPet.GetComponent<UISpriteAnimationEx>().namePrefix);
        Assert.Equal("sk_31 sk_41", wnd.inbornSkillSlots[1].spIcon.spriteName + " " + wnd.passiveSkillSlots[0].spIcon.spriteName);
        // The second passive slot has no skill and its icon is hidden.
        Assert.False(wnd.passiveSkillSlots[1].spIcon.gameObject.activeSelf);

        UICamera.Touch(wnd.buttonChange);
        Assert.IsType<WndPetChange>(MasterWnd.Wnd);

        PetInfo frost = Pet(2, 1);
        frost.iPetID = 1042;
        SetPet(frost, 2);
        WndPet.Create();
        GameFixture.Step();
        Assert.StartsWith("[6d5f2c]生命:480\n", Wnd<WndPet>().lbBaseInfo.text);
    }

    [Fact]
    public void SpriteInfoTakesTheTopPaddingFromTheVerticalFlip()
    {
        GameFixture.Reset();
        GameObject go = new GameObject("spHead");
        go.transform.parent = new GameObject("Head").transform;
        UISprite sp = go.AddComponent<UISprite>();
        sp.atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        sp.spriteName = "daiji_1";
        // With paddingTop 4 the centre moves by 2, and the sign follows the y scale: -2 with a
        // horizontal flip, +2 with a vertical flip.
        sp.sprite.paddingTop = 4;
        UISpriteInfo info = new UISpriteInfo();
        info.Init(sp);

        go.transform.localScale = new Vector3(-1, 1, 1);
        Assert.Equal(-2f, info.imageCenter.y);
        go.transform.localScale = new Vector3(1, -1, 1);
        Assert.Equal(2f, info.imageCenter.y);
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
        // Slots are 100 apart in list order; the first is selected and the in-use form 2 is marked
        // on the second.
        Assert.Equal(new[] { 0f, 100f, 200f }, slots.Select(s => s.transform.localPosition.x));
        Assert.Equal(new[] { true, false, false }, slots.Select(s => s.goSelect.activeSelf));
        Assert.Equal(new[] { false, true, false }, slots.Select(s => s.goInUse.activeSelf));
        Assert.Equal("火焰幼龙 攻击时有几率造成灼烧伤害 sk_31", wnd.lbName.text + " " + wnd.lbSkillInfo.text + " " + wnd.spPassiveSkill.spriteName);

        // Touching a slot selects its form and shows that form's name, atlas and bonuses.
        UICamera.Touch(slots[2].gameObject);
        Assert.Equal("雷霆幼龙 mo1043", wnd.lbName.text + " " + wnd.spPet.atlas.name);
        Assert.Equal(new[] { false, false, true }, slots.Select(s => s.goSelect.activeSelf));
        Assert.Equal("生命加成：     2%\n攻击加成：     2%\n防御加成：     10%\n速度加成：     10%", wnd.lbAttr.text);

        UICamera.Touch(wnd.buttonChange);
        // Change sends the selected form 3, and the return moves the in-use mark from slot 1 to
        // slot 2.
        Assert.Equal(3, Sent<CMD_G_PetChange>(G.SUB_G_PET_CHANGE).iChangeID);
        Push(G.SUB_G_PET_CHANGE_RETURN, new CMD_G_PetChange { iChangeID = 3 });
        Assert.True(GameFixture.StepUntil(() => slots[2].goInUse.activeSelf && !slots[1].goInUse.activeSelf));

        // a form gained while the window is open gets its slot at the next refresh
        Push(G.SUB_G_PET_CHANGE_INFO, new CMD_G_PetChangeId { iID = 4 });
        Push(G.SUB_G_PET_CHANGE_RETURN, new CMD_G_PetChange { iChangeID = 4 });
        Assert.True(GameFixture.StepUntil(() => wnd.goPetList.GetComponentsInChildren<PetHeadSlot>().Length == 4));
        PetHeadSlot gained = wnd.goPetList.GetComponentsInChildren<PetHeadSlot>()[3];
        // The new slot lands at x 300 and takes the in-use mark, while the earlier selection stays
        // on slot 2.
        Assert.Equal(new object[] { 300f, true, false, true }, new object[] { gained.transform.localPosition.x, gained.goInUse.activeSelf, slots[2].goInUse.activeSelf, slots[2].goSelect.activeSelf });
        // Exiting the change window goes back to WndPet, whose upgrade button opens WndPetUpgrade.
        UICamera.Touch(GameObject.Find("WndPetChange/ButtonExit"));
        GameFixture.Step();
        UICamera.Touch(Wnd<WndPet>().buttonUpgrade);
        Assert.IsType<WndPetUpgrade>(MasterWnd.Wnd);
    }

    [Fact]
    public void NewPetWindowOpensThePetWindowAfterTheFirstPet()
    {
        Start();
        // The first pet info opens the gain window, and its OK opens WndPet.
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
        // A gain window opened on its own closes through btExit without leaving any window open.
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
        // Skill 9999 has no icon. Form 9 comes first in the list, and the change window leaves its
        // skill and bonus texts empty for it.
        SetPet(Pet(1, 2, 9999), 9, 1);
        WndPet.Create();
        Assert.Equal("火焰幼龙\nLV.2", Wnd<WndPet>().lbName.text);
        Assert.True(string.IsNullOrEmpty(Wnd<WndPet>().passiveSkillSlots[0].spIcon.spriteName));
        MasterWnd.Create("Pet/WndPetChange");
        Assert.Equal("", Wnd<WndPetChange>().lbSkillInfo.text + Wnd<WndPetChange>().lbAttr.text);

        // A new change list replaces the old one rather than adding to it, and the pet info sets
        // grade 1.
        m_server.Send(G.MAIN_G_ENTER_ENV, G.SUB_G_PET_CHANGE_INFO, new byte[] { 1, 0, 0, 0, 9, 0, 0, 0 });
        Push(G.SUB_G_PET_INFO, Pet(9, 1), G.MAIN_G_ENTER_ENV);
        Assert.True(GameFixture.StepUntil(() => PetData.myData.petInfo.iGrade == 1));
        Assert.Equal(new[] { 9, 1 }, PetData.myData.changeIDList);
    }
}
