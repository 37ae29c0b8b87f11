/*
 * Checks the title window and the grade-up window against data written straight into
 * PlayerData.MyData. Titles replaces MyData with the given owned titles and opens WndItem, then
 * touches its title button to reach MasterTitle. Items lists a panel's title ids from top to
 * bottom. Slots adds three function-open records and two buildings, opens MasterUpgradeWnd for a
 * grade and returns the grade sprite plus each entry's x, label and icon. The results are compared
 * as joined strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MasterTests
{
    static MasterTitle Titles(params int[] owned)
    {
        PlayerData.MyData = new PlayerData();
        for (int i = 0; i < owned.Length; i++)
            PlayerData.MyData[(long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, owned[i]] = new G_TitleData { iTitleID = owned[i], bIsUse = i == 0 };
        MasterWnd.CreateNew("WndItem", null, null);
        GameFixture.Step();
        UICamera.Touch(MasterWnd.GetInstance<WndItem>().btTitle);
        // Two frames pass between the touch and the title window being found.
        GameFixture.Step(2);
        return MasterWnd.GetInstance<MasterTitle>();
    }

    static string Items(UIPanel panel)
    {
        // Sorting by negative y puts the highest item first.
        return string.Join(",", panel.GetComponentsInChildren<TitleItem>().OrderBy(t => -t.transform.localPosition.y).Select(t => t.m_titleId));
    }

    static string Slots(int grade)
    {
        var opens = PlayerData.MyData.GetDict((int)PLAYERDATAID.MASTER_FUNCTIONOPENMGR_CMD_S);
        // Two records open at grade 5 and one at grade 6, and the building list is replaced by
        // buildings 1 and 2.
        opens[1] = new CMD_G_FunctionOpen { iType = (int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_BAG, iGrade = 5 };
        opens[2] = new CMD_G_FunctionOpen { iType = (int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_COMPOSE, iGrade = 5 };
        opens[3] = new CMD_G_FunctionOpen { iType = (int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_CHAT, iGrade = 6 };
        BuildingManager.buildingDataList.Clear();
        BuildingManager.buildingDataList.Add(1, new BuildingDataInfo { iBuildingID = 1 });
        BuildingManager.buildingDataList.Add(2, new BuildingDataInfo { iBuildingID = 2 });
        MasterUpgradeWnd.Create(grade);
        GameFixture.Step();
        MasterUpgradeWnd wnd = (MasterUpgradeWnd)PopupWnd.Instance;
        Assert.False(wnd.goSlot.activeSelf);
        // Entries sit 90 apart: grade 5 gives three entries at x 0, 90 and 180, while grade 7
        // gives none and returns just "num_7".
        return wnd.numGrade.GetComponentInChildren<UISprite>().spriteName + string.Concat(Enumerable.Range(0, wnd.pnFunc.transform.childCount).Select(i => wnd.pnFunc.transform.GetChild(i))
            .Select(t => " " + t.localPosition.x + t.Find("Label").GetComponent<UILabel>().text + t.Find("Icon").GetComponent<UISprite>().spriteName));
    }

    [Fact]
    public void TitleWindowShowsSelectsAndUsesTitles()
    {
        GameServer server = GameFixture.StartGame();
        TownMain.SetMasterInfo(new CMD_G_MasterData { cNickName = "龙骑士", iOccupation = 2 });
        MasterTitle wnd = Titles(2, 4);
        // Each panel lists owned and unowned titles, with owned ones first in both tests: normal
        // shows 2 then 1, special 4 then 3.
        Assert.Equal("2,1 4,3", Items(wnd.pnNormal) + " " + Items(wnd.pnSpecial));
        // Only the title in use carries the _UniqueAnimation child.
        Assert.NotNull(wnd.ItemMap[2].transform.Find("_UniqueAnimation"));
        // The character's occupation 2 selects the atlas ma2.
        Assert.Equal("[DD5402]龙骑士[-] ma2 daiji_", wnd.lbPersonName.text + " " + wnd.aniMaster.atlas.name + " " + wnd.aniMaster.GetComponent<UISpriteAnimationEx>().namePrefix);
        UICamera.Touch(wnd.btUseTitle.gameObject);
        // With no title selected, Use only shows this toast.
        Assert.Equal("请选择有效的称号", PetTests.TakeToast());

        // Selecting unowned title 3 shows its texts, gives it the selected frame and turns the
        // button grey.
        UICamera.Touch(wnd.ItemMap[3].gameObject);
        Assert.Equal("[692A00]以伤换伤[-] [692A00]竞技场排名前十[-] [692A00]未获得[-]", wnd.lbHonorDesc.text + " " + wnd.lbGetDesc.text + " " + wnd.lbLeftTime.text);
        Assert.Equal("使  用 win_xiaokuang_xz bt_hui", wnd.btUseTitle.GetComponentInChildren<UILabel>().text + " " + wnd.ItemMap[3].lbBg.spriteName + " " + wnd.btUseTitle.target?.spriteName);
        UICamera.Touch(wnd.ItemMap[2].gameObject);
        // Selecting title 2, which is in use, changes the button's label, frees title 3's frame
        // and turns the button green.
        Assert.Equal("取消使用 win_xiaokuang bt_lv", wnd.btUseTitle.GetComponentInChildren<UILabel>().text + " " + wnd.ItemMap[3].lbBg.spriteName + " " + wnd.btUseTitle.target?.spriteName);
        Assert.EndsWith("[692A00]防御力:[-] [0F6F04]+20 [-]\n[692A00]生命值:[-] [0F6F04]+100 [-]\n", wnd.lbAttrPlus.text);
        UICamera.Touch(wnd.btUseTitle.gameObject);
        CMD_G_TitleUse use = Converter.Bytes2Struct<CMD_G_TitleUse>(server.WaitFor(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_TITLE_USE).Data);
        // The use request carries the game id and the selected title id 2.
        Assert.Equal(new[] { PlayerInfo.m_dwGameID, 2u }, new[] { use.dwUserID, (uint)use.iTitleID });

        UICamera.Touch(wnd.btnClose);
        Assert.IsType<WndItem>(MasterWnd.Wnd);
    }

    [Fact]
    public void UpgradeWindowShowsWhatTheGradeOpens()
    {
        GameFixture.Reset();
        // InitSetting is needed so m_strSound records the master-up sound when the window opens.
        AudioMain.InitSetting();
        Assert.Equal("num_5 0兵营 90sys_7 180合成mi_36", Slots(5));
        Assert.Equal(AudioMain.AUDIO_NAME_MASTER_UP, AudioMain.m_strSound);
        UICamera.Touch(PopupWnd.Instance.GetComponent<MasterUpgradeWnd>().btnConfirm.gameObject);
        GameFixture.Step();
        Assert.Null(GameObject.Find("WndMasterUpgrade"));
    }

    [Fact]
    public void TitleOrderNegativeBonusAndGradeOpeningNothing()
    {
        GameFixture.Reset();
        MasterTitle wnd = Titles(3, 2);
        // Title 3 is in use now and sits above unowned 4 in the special panel.
        Assert.Equal("2,1 3,4", Items(wnd.pnNormal) + " " + Items(wnd.pnSpecial));
        UICamera.Touch(wnd.ItemMap[3].gameObject);
        // Negative bonuses keep the same colour with a minus sign, and rate bonuses end in "%".
        Assert.Contains("体质:[-] [0F6F04]-5 [-]\n[692A00]暴击率:[-] [0F6F04]+10 %", wnd.lbAttrPlus.text);
        Assert.Contains("减免:[-] [0F6F04]-5 %", wnd.lbAttrPlus.text);
        Assert.Equal("num_7", Slots(7));
    }
}
