/*
 * Routes pet network messages to handlers that update PetData.myData and refresh or open pet
 * windows, and builds outgoing pet requests. Each handler is registered with the network layer and
 * in a dictionary keyed by the main and sub command codes packed into one long; HandleNetMsg
 * rebuilds that key to dispatch. RegisterMsg first unregisters everything, so it can run again
 * without duplicate keys. A sub code under the enter-environment command only stores state, while
 * under the city command it also opens windows.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetMessage : GameMsgHandler
{
    /// <summary>
    /// Keys are boxed longs on both sides, so lookups compare them by value.
    /// </summary>
    private Dictionary<System.ValueType, object> MesParser = new Dictionary<System.ValueType, object>();

    private delegate void ReceiveMsg(CMD_Net_Mes nm);

    // Use this for initialization
    private void Start()
    {
        RegisterMsg();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void RegisterMsg()
    {
        ClearMessage();

        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PET_INFO, SUB_G_PET_INFO_ENTER);
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PET_CHANGE_INFO, SUB_G_PET_CHANGE_INFO_ENTER);

        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_UP_GRADE_RETURN, SUB_G_PET_UP_GRADE_RETURN);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_UP_GRADE_FAIL, SUB_G_PET_UP_GRADE_FAIL);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_SKILL_EQUIP_RETURN, SUB_G_PET_SKILL_EQUIP_RETURN);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_SKILL_EQUIP_FAIL, SUB_G_PET_SKILL_EQUIP_FAIL);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_CHANGE_RETURN, SUB_G_PET_CHANGE_RETURN);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_CHANGE_FAIL, SUB_G_PET_CHANGE_FAIL);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_CHANGE_INFO, SUB_G_PET_CHANGE_INFO);
        Regist(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_INFO, SUB_G_PET_INFO);
    }

    private void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        // Main 5 with sub 3 gives 5 × 2^32 + 3 = 21474836483; Dictionary.Add throws if the pair is
        // already present.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }
    
    private void ClearMessage()
    {
        foreach (KeyValuePair<System.ValueType, object> parser in MesParser)
        {
            long mid = (long)parser.Key >> 32;
            // The low 32 bits give back the sub code.
            long sid = (long)parser.Key & 0xffffffff;
            UnregisterNetEvent((CMD_GAME)mid, (CMD_GAME)sid);
        }
        MesParser.Clear();
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Must pack the codes exactly as Regist does; pairs with no handler are ignored.
        long key = ((long)netData.dwMainID << 32) + netData.dwSubID;

        if (MesParser.ContainsKey(key))
        {
            ((ReceiveMsg) MesParser[key]).Invoke(netData);
        }
    }

    #region 客户端接收区
    void SUB_G_PET_INFO_ENTER(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<PetInfo>(nm.byteData);
        // Replaces the whole record on entering, without opening any window.
        PetData.myData.petInfo = data;
        Debug.LogError("pet  id = " + data.iPetID + ",changid=" + data.iChangeID + ",grade=" + data.iGrade);
    }

    void SUB_G_PET_INFO(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<PetInfo>(nm.byteData);
        PetData.myData.petInfo = data;
        OpenPetEgg.Create(data.iChangeID);
        // Read by WndPetGain's exit button to open the main pet window once.
        PetData.myData.bFirstGet = true;
        // Unlike the entering list handler, this adds without checking for duplicates.
        PetData.myData.changeIDList.Add(data.iChangeID);
    }

    void SUB_G_PET_UP_GRADE_FAIL(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetUpGradeFail>(nm.byteData);
        Debug.LogError(data.iFailInfo);
        // The fail code must be a key in the text dictionary, or the indexer throws.
        Toast.Show(GSTR.dictPetUpgradeErrorTxt[(ENUM_PET_UPGRADE)data.iFailInfo]);
    }

    void SUB_G_PET_UP_GRADE_RETURN(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetUpGradeReturn>(nm.byteData);
        PetData.myData.petInfo.iExp = data.iExp;
        PetData.myData.petInfo.iGrade = data.iGrade;
        // Exp and grade are stored before the refresh so the window reads the new values.
        MasterWnd.UpdateDisplay<WndPetUpgrade>(data);
    }

    void SUB_G_PET_SKILL_EQUIP_FAIL(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetSkillEquipFail>(nm.byteData);
        Toast.Show(GSTR.dictPetSkillErrorTxt[(ENUM_PET_SKILL)data.iFailInfo]);
    }

    void SUB_G_PET_SKILL_EQUIP_RETURN(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetSkillEquipReturn>(nm.byteData);
        Debug.Log("pet equip skill success: skillid = " + data.iSkillID + ", barid = " + data.iSkillBar);
        // Compared with the stored skill before it is overwritten: an unchanged bar shows "replace
        // failed", otherwise "replace succeeded".
        if (data.iSkillID == PetData.myData.petInfo.iSkillID[data.iSkillBar])
        {
            Toast.Show("替换失败");
        }
        else
        {
            Toast.Show("替换成功");
        }
        // iSkillBar indexes iSkillID directly, so it must lie within that array.
        PetData.myData.petInfo.iSkillID[data.iSkillBar] = data.iSkillID;
        MasterWnd.UpdateDisplay<WndPetSkill>(data);
    }

    void SUB_G_PET_CHANGE_FAIL(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetChangeFail>(nm.byteData);
        Toast.Show(GSTR.dictPetChangeErrorTxt[(ENUM_PET_CHANGE)data.iFailInfo]);
    }

    void SUB_G_PET_CHANGE_RETURN(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetChange>(nm.byteData);
        // Set before the refresh so WndPetChange highlights the new equipped form.
        PetData.myData.petInfo.iChangeID = data.iChangeID;
        MasterWnd.UpdateDisplay<WndPetChange>(data);
        Debug.LogError("change id = " + data.iChangeID);
        Toast.Show("幻化成功");
    }

    void SUB_G_PET_CHANGE_INFO_ENTER(CMD_Net_Mes nm)
    {
        var lst = Converter.Bytes2Structs<CMD_G_PetChangeId>(nm.byteData);
        foreach(var data in lst)
        {
            // Entering may resend forms already known; these are skipped.
            if (PetData.myData.changeIDList.Contains(data.iID))
            {
                continue;
            }
            PetData.myData.changeIDList.Add(data.iID);
        }
    }

    void SUB_G_PET_CHANGE_INFO(CMD_Net_Mes nm)
    {
        var data = Converter.Bytes2Struct<CMD_G_PetChangeId>(nm.byteData);
        PetData.myData.changeIDList.Add(data.iID);
        // A form gained in play also opens the egg popup.
        OpenPetEgg.Create(data.iID);
    }
    #endregion

    #region 客户端发送区
    public static void SendFight(int petID)
    {
        var msgData = new CMD_G_PetRequest();
        msgData.dwUserID = PlayerInfo.m_dwGameID;
        msgData.iID = petID; 
    }

    public static void SendChange(int changeID)
    {
        var msgData = new CMD_G_PetChange();
        msgData.dwUserID = PlayerInfo.m_dwGameID;
        msgData.iChangeID = changeID;
        byte[] data = Converter.Struct2Bytes(msgData);
        // Replies arrive as the change return or change fail messages handled above.
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_CHANGE);
    }

    public static void SendUpgrade(int itemID, int num)
    {
        var msgData = new CMD_G_PetUpGrade();
        msgData.dwUserID = PlayerInfo.m_dwGameID;
        msgData.iItemID = itemID;
        msgData.iNum = num;
        byte[] data = Converter.Struct2Bytes(msgData);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_UP_GRADE);
    }
    
    public static void SendSkill(int itemID, int skillBar)
    {
        Debug.LogError("pet skill change: itemID = " + itemID + ", bar = " + skillBar);
        var msgData = new CMD_G_PetSkillEquip();
        msgData.dwUserID = PlayerInfo.m_dwGameID;
        msgData.iItemID = itemID;
        msgData.iSkillBar = skillBar;
        byte[] data = Converter.Struct2Bytes(msgData);
        // Replies arrive as the skill equip return or fail messages handled above.
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_SKILL_EQUIP);
    }
    #endregion
}
