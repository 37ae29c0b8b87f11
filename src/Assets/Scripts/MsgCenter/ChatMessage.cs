/*
 * Turns game server messages from the chat, master, building, task, market, VIP, team and worship
 * groups into chat lines, town chat lines, notices and toasts, and packs outgoing private, world
 * and team chat. Start lets only the first instance register. That instance survives scene loads
 * and registers its handlers again after each load. Regist stores each handler in MesParser under
 * a key built from the main and sub IDs, and HandleNetMsg rebuilds the same key to dispatch. A
 * static name-to-ID map fills as chat arrives and supplies the target ID for private messages.
 * Most handlers end in SetStringToSystem, which appends to ChatInput.wholeChat and then copies the
 * newest entry into its channel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// 聊天消息模块
/// </summary>
public class ChatMessage : GameMsgHandler
{
	/// <summary>
	/// Keys are boxed longs holding the main ID in the high 32 bits and the sub ID in the low 32.
	/// Values are ReceiveMsg delegates stored as object and cast back in HandleNetMsg. Main 3 with
	/// sub 5 gives 3 * 4294967296 + 5 = 12884901893. Regist and HandleNetMsg must both produce a
	/// long, because a boxed key of another type never matches.
	/// </summary>
	private Dictionary<ValueType,System.Object> MesParser = new Dictionary<ValueType, System.Object>();
	/// <summary>
	/// Every handler registered in RegisterMsg has this shape and receives the raw message with its
	/// byte payload.
	/// </summary>
	private delegate void ReceiveMsg(CMD_Net_Mes nm);
 
	public ChatMessage()
	{		
	}
	
	//所有玩家信息，用于私聊使用。key:user_name, value:user_ID
	private static Dictionary<System.Object, ValueType> userInfo = new Dictionary<object, ValueType>();
	
	/// <summary>
	/// Shared by all instances: the first Start sets it and keeps its object, and later instances
	/// destroy themselves. Only the static Destroy clears it.
	/// </summary>
	private static bool m_bLoaded = false;

	/// <summary>
	/// Reward and item helpers pass this as SetStringToSystem's flag. While a TurntablePanel
	/// instance exists, their text still reaches the chat channel but skips the town chat strip.
	/// </summary>
	public static bool IsUpdateTownChat
	{
		get 
		{
            if (MasterWnd.GetInstance<TurntablePanel>() != null)
            {
                return false;
            }
			return true;
		}
	}

	/// <summary>
	/// DontDestroyOnLoad marks this object to survive scene changes, so one instance keeps its
	/// registrations for the whole session.
	/// </summary>
	private void Start()
	{
		if (!m_bLoaded)
		{
			DontDestroyOnLoad(this);
			m_bLoaded = true;
	        RegisterMsg();   
		}else
		{
			// A duplicate never registered anything, so its MesParser is empty and its OnDestroy
			// unregisters nothing.
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Unity calls this after each scene load, and handlers are registered again there. RegisterMsg
	/// clears first, so MesParser.Add does not meet keys that are already present.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		Debug.Log("切换加载：注册消息, level = "+level);
		RegisterMsg();
	}
	
	/// <summary>
	/// Removes every network event this instance registered, so no handler is called on a destroyed
	/// object.
	/// </summary>
	private void OnDestroy()
	{
		ClearMessage();
	}
	/// <summary>
	/// Only resets the guard so that a later instance's Start can register again. It does not touch
	/// any existing instance or its registrations.
	/// </summary>
	public static void Destroy()
	{
		m_bLoaded = false;
	}
	
	private void Update()
	{
		
	}

	/// <summary>
	/// Registers the pair with the base handler first, then maps the combined key to the handler.
	/// Dictionary.Add throws on a duplicate key, so each main/sub pair may appear only once per
	/// RegisterMsg call. Several pairs may share one handler.
	/// </summary>
	private void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
	{
		RegisterNetEvent(main, sub);
		MesParser.Add(((long)main << 32) + (int)sub, parser);
	}
	
    /// <summary>
    /// Splits each key back into its two IDs: key &gt;&gt; 32 gives main and key &amp; 0xFFFFFFFF
    /// gives sub. 12884901893 gives main 3 and sub 5. This inverts Regist as long as the sub ID,
    /// cast to int, is non-negative.
    /// </summary>
    private void ClearMessage()
    {
		foreach(var mp in MesParser) {
			var main = (long)mp.Key >> 32;
			var sub = (long)mp.Key & 0xFFFFFFFF;
			UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
		}
		MesParser.Clear();
    }	
	
    void RegisterMsg()
    {
        // Clearing first lets this run again on every scene load without double registration.
        ClearMessage();
		
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_PRIVATE_CHAT, 		ChatNormalPrivateInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_WORLD_CHAT, 			ChatNormalWorldInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_GM_MESSAGE, 			ChatGMInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_BROADCAST_CHAT, 		ChatBroadcastInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_SERVER_MESSAGE, 		ChatSystemInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_PRIVATE_CHAT_FAIL, 	ChatPrivateError);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_FIGHTTEAM_CHAT, 		ChatFightTeamInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_GMPRIVATE_CHAT, 		ChatGMPrivateInfo);
		Regist(CMD_GAME.MAIN_G_CHAT_CITY, 		CMD_GAME.SUB_G_GMWORLD_CHAT, 		ChatGMWorldInfo);
		Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_UPGRADE_SUC,  UserTipsMasterUpgrade);
		Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RANK_UPGRADE_SUC, 	  UserTipsMasterRankUpgrade);
		Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_UPDATA_ARMY_INFO, 	  UserTipsArmyUpgrade);
		Regist(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_CIVILUPGRADE_SUC,  UserTipsCivilUpgrade);
		Regist(CMD_GAME.MAIN_G_TASK_EVENT_CITY, 	CMD_GAME.SUB_G_TASK_RECEIVE, 	  UserTipsTaskReceive);
		Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_BUFF, 	  UserTipsItemBuff);		
		Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_LEARN_SKILL_SUC, 	  UserTipsSkillReceive);
		Regist(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REFRESH_BLACK, UserTipsBlackMarketRefresh);
		Regist(CMD_GAME.MAIN_G_VIP_EVENT_CITY, 		CMD_GAME.SUB_G_VIP_RENEWALS_SUC, 	UserTipsVipRenewals);
		Regist(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_INFO, 				UserTipsVipInfo);
		Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CREATE_SUC, 	UserTipsFightTeamCreateSuc);
		Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, 			UserTipsFightTeamBase);
		Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_AGREE, 		UserTipsFightTeamAgree);
		Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_S, 		UserTipsFightTeamAgree);
		Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD, 	UserTipsFightTeamMemberAdd);
		Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_STATUS_UPDATE,  SacrificeStatusUpdate);	
		Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE,	  SacrificeVipStatusUpdate);	
    }
    
    /// <summary>
    /// Builds the same 64-bit key as Regist. Pairs that are not registered are ignored without any
    /// log.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
		var main = (long)netData.dwMainID << 32;
		var msg = main + netData.dwSubID;
		if(MesParser.ContainsKey(msg)) {
			((ReceiveMsg)MesParser[msg])(netData);
		}
    }
	
	/// <summary>
	/// 收集所有玩家名-ID键值对
	/// </summary>
	/// <param name="name"></param>
	/// <param name="ID"></param>
	public static void CollectUserInfo(string name, uint ID)
	{
		// The first ID seen for a name is kept. A later message that pairs the same name with
		// another ID does not replace it.
		if(!userInfo.ContainsKey(name))
		{
			userInfo.Add(name, ID);
		}
	}

    //收到玩家间一对一信息
	private void ChatNormalPrivateInfo(CMD_Net_Mes nm)
	{
		ChatPrivateInfo(nm);
	}

    //收到GM一对一信息
	private void ChatGMPrivateInfo(CMD_Net_Mes nm)
	{
		ChatPrivateInfo(nm, ChatInput.COLOR_GM_TXT, true);
	}

	/// <summary>
	/// Payload layout: a 4-byte sender ID, a 32-byte sender nickname, a 4-byte target ID, a 32-byte
	/// target nickname, then the chat text up to dwDataSize. The fixed header is 72 bytes, so a
	/// message with dwDataSize 80 carries 8 bytes of text. The GM variant passes a color prefix and
	/// isGM true.
	/// </summary>
	private void ChatPrivateInfo(CMD_Net_Mes nm, string txtColor = null, bool isGM = false)
	{	
		var pc = new CMD_G_PrivateChat();
		int offSet = 0;
		offSet += UnpackuInt(nm.byteData, offSet, ref pc.dwUserID);
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cUserNickName, 32);
		offSet += UnpackuInt(nm.byteData, offSet, ref pc.dwAimID);
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cAimNickName, 32);
		// The text length is whatever remains after the 72-byte header, taken from dwDataSize
		// rather than from the array length.
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cChat, (int)(nm.dwDataSize - offSet));

		string name 		= pc.cUserNickName;
		uint userID 		= pc.dwUserID;
		string chatTxt 		= pc.cChat;
		// Wraps the text in a bracketed color tag closed by "[-]". Only the GM variant passes a
		// color.
		if(txtColor != null)
			chatTxt = txtColor + chatTxt + "[-]";
		Debug.Log("收到私聊聊天，name:"+name+", ID = "+userID);

		// For the private channel the sender's name and ID go into the second name/ID pair of
		// ChatWholeInfo, while world chat uses the first pair. The next two lines treat the last
		// item of ChatInput.wholeChat as the entry just added, so nothing else may append in
		// between.
		ChatInput.ChatWholeInfo(ChatChannelType.PRIVATE, chatTxt, null, 0, name, userID, true, isGM);
		ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count-1]);
		TownChat.UpdateTownChat(ChatInput.wholeChat[ChatInput.wholeChat.Count-1].chatTxt);
		// Records the sender so that a reply typed to this name can find its ID in GetUserID.
		CollectUserInfo(name, userID);
		ChatRemind.UpdateRemindIcon((int)ChatRemind.RemindButton.CHAT, true);
        ButtonChat.SetRemind();
	}
	
	/// <summary>
	/// The payload is not read; any failure of this kind shows the same forced toast.
	/// </summary>
	private void ChatPrivateError(CMD_Net_Mes nm)
	{
		Toast.ShowForce(UILabelEx.Get("私聊对象不存在或不在线"), null, "DynamicPrefabs/UIToast/Toast");
	}

	///<summary>
	///收到玩家世界一对多信息
	///</summary>
	private void ChatNormalWorldInfo(CMD_Net_Mes nm)
	{
		ChatWorldInfo(nm);
	}

    //GM世界聊天
	private void ChatGMWorldInfo(CMD_Net_Mes nm)
	{
		ChatWorldInfo(nm, ChatInput.COLOR_GM_TXT, true);
	}	

	/// <summary>
	/// Payload layout: a 4-byte sender ID, a 32-byte nickname, then the text. This 36-byte header
	/// matches the one ChatSendMessage builds for world and team chat.
	/// </summary>
	private void ChatWorldInfo(CMD_Net_Mes nm, string txtColor = null, bool isGM = false)
	{
		Debug.Log("收到世界聊天");
		var pc = new CMD_G_WorldChat();
		int offSet = 0;
		offSet += UnpackuInt(nm.byteData, offSet, ref pc.dwUserID);
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cUserNickName, 32);
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cChat, (int)(nm.dwDataSize - offSet));

		string name 		= pc.cUserNickName;
		string chatTxt 		= pc.cChat;
		if(txtColor != null)
			chatTxt = txtColor + chatTxt + "[-]";
		// The sender goes into the first name/ID pair, and the third-from-last argument is false,
		// unlike the private path, which passes true.
		ChatInput.ChatWholeInfo(ChatChannelType.WORLD, chatTxt, name, pc.dwUserID, null, 0, false, isGM);
		ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count-1]);
		TownChat.UpdateTownChat(ChatInput.wholeChat[ChatInput.wholeChat.Count-1].chatTxt);
		CollectUserInfo(name, pc.dwUserID);
        ButtonChat.SetRemind();
	}


	/// <summary>
	/// Team chat uses the same layout as world chat and so reuses CMD_G_WorldChat. Its town strip
	/// text comes from GetChatTeamTxt rather than the stored entry, and it never gets GM coloring.
	/// </summary>
	private void ChatFightTeamInfo(CMD_Net_Mes nm)
	{
		Debug.Log("收到战队聊天");
		var pc = new CMD_G_WorldChat();
		int offSet = 0;
		offSet += UnpackuInt(nm.byteData, offSet, ref pc.dwUserID);
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cUserNickName, 32);
		offSet += UnpackBytes(nm.byteData, offSet, ref pc.cChat, (int)(nm.dwDataSize - offSet));
		
		string name 		= pc.cUserNickName;
		string chatTxt 		= pc.cChat;
		ChatInput.ChatWholeInfo(ChatChannelType.TEAM, chatTxt, name, pc.dwUserID);
		ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count-1]);
		TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(chatTxt, name, pc.dwUserID));
		CollectUserInfo(name, pc.dwUserID);
		ChatRemind.UpdateRemindIcon((int)ChatRemind.RemindButton.TEAM, true);
        ButtonChat.SetRemind();
	} 
	
	/// <summary>
	/// GM messages are not added to any chat channel. They become a looping notice with priority 0
	/// and insert time 0, after ParseTxt and the GM system color wrap.
	/// </summary>
	private void ChatGMInfo(CMD_Net_Mes nm)
	{
		var cgm = Converter.Bytes2Struct<CMD_G_GMMessage>(nm.byteData);
		string strTxt = cgm.cGMMes;
		BroadSystemMsg(ChatInput.COLOR_GM_SYSTEM+ChatBroadcast.ParseTxt(strTxt)+"[-]", 0, (int)NoticeType.Loop, 0);
	}
	
	/// <summary>
	/// Payload layout: an int priority at byte 0, an int insert time at byte 4, then the notice
	/// text up to dwDataSize. Each int is copied into a short unmanaged buffer and read back in
	/// machine byte order, and each buffer is freed right after. With dwDataSize 20, the text is 12
	/// bytes.
	/// </summary>
	private void ChatBroadcastInfo(CMD_Net_Mes nm)
	{
		Debug.Log("收到广播消息");
		int cmd_fSize = Marshal.SizeOf(typeof(int));
        System.IntPtr cmd_fPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(cmd_fSize);
        System.Runtime.InteropServices.Marshal.Copy(nm.byteData, 0, cmd_fPtr, cmd_fSize);
        int fpriority = (int)Marshal.PtrToStructure(cmd_fPtr, typeof(int));
        System.Runtime.InteropServices.Marshal.FreeHGlobal(cmd_fPtr);

		int cmd_fSizeA = Marshal.SizeOf(typeof(int));
		System.IntPtr cmd_fPtrA = System.Runtime.InteropServices.Marshal.AllocHGlobal(cmd_fSizeA);
		System.Runtime.InteropServices.Marshal.Copy(nm.byteData, cmd_fSize, cmd_fPtrA, cmd_fSizeA);
        int insertTime = (int)Marshal.PtrToStructure(cmd_fPtrA, typeof(int));
        System.Runtime.InteropServices.Marshal.FreeHGlobal(cmd_fPtrA);
		Debug.Log("公告：优先级="+fpriority+",时间="+insertTime);

		// The text starts after both ints, at offset 8.
		int allDataSize = cmd_fSize + cmd_fSizeA;
        byte[] bNoticeInfo = new byte[nm.dwDataSize - allDataSize];
        Array.Copy(nm.byteData, allDataSize, bNoticeInfo, 0, nm.dwDataSize - allDataSize);

		// The text is cut at the first NUL byte before ParseTxt processes it.
		string strTxt = BytesToString(bNoticeInfo);
		strTxt = ChatBroadcast.ParseTxt(strTxt);
		// Unlike GM messages, broadcasts use the sender's priority and insert time and the
		// printing display mode.
		BroadSystemMsg(strTxt, fpriority, (int)NoticeType.Printing, insertTime);
	}

	/// <summary>
	/// Forwards the notice to NoticeShow. The optional mode and insert time let callers without
	/// those values use printing mode and time 0.
	/// </summary>
	public static void BroadSystemMsg(string strTxt, int priority, int iMode = (int)NoticeType.Printing, int insertTime = 0)
	{
		NoticeShow.SetNoticeEx(strTxt, priority, iMode, insertTime);
	}
	
	/// <summary>
	/// Server messages share CMD_G_GMMessage with ChatGMInfo, but they go to the system chat
	/// channel and the town strip instead of becoming a notice.
	/// </summary>
	private void ChatSystemInfo(CMD_Net_Mes nm)
	{
		Debug.Log("收到系统消息");
		var cgm = Converter.Bytes2Struct<CMD_G_GMMessage>(nm.byteData);
		string strTxt = cgm.cGMMes;
		ChatInput.ChatWholeInfo(ChatChannelType.SYSTEM, strTxt);
		ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
		TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(strTxt));
	}
	
	/// <summary>
	/// 玩家等级提升提示
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsMasterUpgrade(CMD_Net_Mes nm)
	{
		var cma = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
		string strTxt = UILabelEx.Format("您的等级达提升到{0}级!", cma.iLevel);
		SetStringToSystem(strTxt);
		// Only when the scene about to load is named DuplicateScenario does this also set that
		// class's isUpdate to 2.
		if (Loading.NextLevelName == "DuplicateScenario")
		{
			DuplicateScenario.isUpdate = 2;
		}
	}
	
	/// <summary>
	/// 玩家称号提升提示
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsMasterRankUpgrade(CMD_Net_Mes nm)
	{
		// The upgrade struct's iLevel is used as the rank ID for the rank table, and the rank name
		// from that row goes into the message.
		var cma = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
		G_RankStatus grs = new G_RankStatus();
		ScriptInfo.GetRankStatus(cma.iLevel, ref grs);
		string strTxt = UILabelEx.Format("您获得了新的称号：{0}!", UILabelEx.Get(ChatInput.BytesToString(grs.strName)));
		SetStringToSystem(strTxt);
	}
	
	
	/// <summary>
	/// 兵种升级
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsArmyUpgrade(CMD_Net_Mes nm)
	{
		var cmdArmy = Converter.Bytes2Struct<CMD_G_UpdataArmyInfo>(nm.byteData);
		G_Army upgradeArmy 	= new G_Army();
		ScriptInfo.GetArmyBase(cmdArmy.iOldArmyID, ref upgradeArmy);
		
		string strTxt = string.Empty;
		// If the army ID is unchanged, only its grade rose and the message shows the new grade.
		// Otherwise the unit advanced, and the old and new army names are both looked up.
		if(cmdArmy.iOldArmyID == cmdArmy.Armyinfo.iArmyID)
		{
			strTxt = UILabelEx.Format("{0}等级达到{1}!", UILabelEx.Get(BytesToString(upgradeArmy.cArmyName)), cmdArmy.Armyinfo.iArmyGrade);
		}else
		{	
			G_Army newArmy = new G_Army();
			ScriptInfo.GetArmyBase(cmdArmy.Armyinfo.iArmyID, ref newArmy);
			strTxt = UILabelEx.Format("{0}进阶{1}成功!", UILabelEx.Get(BytesToString(upgradeArmy.cArmyName)), UILabelEx.Get(BytesToString(newArmy.cArmyName)));
		}
		SetStringToSystem(strTxt);
	}
	
	/// <summary>
	/// 升级到新士兵解锁提示
	/// </summary>
	public static void UserTipsNewArmy()
	{
		// The barracks word is wrapped by PackKeyword as a green link to the MainUI WndArmyTrain
		// window.
		string strTxt = UILabelEx.Format("您的{0}解锁了新兵种，赶快去看看吧！",UILabelEx.Get(PackKeyword("MainUI", "WndArmyTrain", "兵营", "00FF00")));
		SetStringToSystem(strTxt);
	}

	/// <summary>
	/// 建筑升级提示
	/// </summary>
	/// <param name="byteData"></param>
	public static void UserTipsBuildingUpgrade(byte[] byteData)
	{
		// Called from outside with the raw payload. It resolves building ID to building row, and
		// that row's type to the type name shown in the message.
		var cmd = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFinish>(byteData);

		G_Building build = new G_Building();
		ScriptInfo.GetBuildingData(cmd.iBID, ref build);

		G_BuildingType buildType = new G_BuildingType();
		ScriptInfo.GetBuildingTypeData(build.iBT, ref buildType);
		string strTxt = UILabelEx.Format("您的{0}达到{1}级!", UILabelEx.Get(ChatInput.BytesToString(buildType.strName)), cmd.iGrade);
		SetStringToSystem(strTxt);
	}
	
	private void UserTipsCivilUpgrade(CMD_Net_Mes nm)
	{
		// Civilization upgrades reuse the player level struct, and only iLevel is read.
		var cmd = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
		var strTxt = UILabelEx.Format("文明等级达到{0}!", cmd.iLevel); 
		SetStringToSystem(strTxt);
	}
	
	private void UserTipsTaskReceive(CMD_Net_Mes nm)
	{
		// The task ID is looked up in the sub-task table, which differs from the table
		// UserTipsTaskReward uses.
		var cmdTask = Converter.Bytes2Struct<CMD_G_TaskRequest>(nm.byteData);
		
		G_TaskSubTask subTask = new G_TaskSubTask();
		ScriptInfo.GetSubTaskInfo(cmdTask.iTaskID, ref subTask);

		string strTxt = UILabelEx.Format("您接取了任务“{0}”!", UILabelEx.Get(BytesToString(subTask.cTaskName)));
		SetStringToSystem(strTxt);
	}
	
	
	/// <summary>
	/// 任务奖励
	/// </summary>
	/// <param name="bData"></param>
	public static void UserTipsTaskReward(byte[] bData)
	{
		// Called from outside with the raw payload. The completed task's name comes from the task
		// relation table.
		var cmd = Converter.Bytes2Struct<CMD_G_TaskReward>(bData);
		G_TaskRelation gtaskRelation = new G_TaskRelation();
		ScriptInfo.GetTaskInfo(cmd.iTaskID, ref gtaskRelation);
		string strTxt = UILabelEx.Format("您完成了任务{0}!", UILabelEx.Get(BytesToString(gtaskRelation.cTaskName)));
		SetStringToSystem(strTxt);
	}

	/// <summary>
	/// 获得物品提示
	/// </summary>
	/// <param name="itemID"></param>
	/// <param name="addNum"></param>
	public static void UserTipsItemReceive(int itemID, int addNum)
	{
		var strTxt = string.Empty;	
		G_ItemBase gib = new G_ItemBase();
		ScriptInfo.GetItemBase(itemID, ref gib);
		
		// A count of zero or less produces no message, toast or bag warning.
		if(addNum > 0)
		{
			strTxt = UILabelEx.Format("获得【{0}{1}[-]】", Item.ColorValue(ref gib), PackKeyword(UILabelEx.Get("物品"), gib.iID.ToString(), UILabelEx.Get(ChatInput.BytesToString(gib.szName))));
		
			if(addNum > 0)
			{
				strTxt += "x" + addNum;
			}
			// This line can skip the town strip while the turntable panel is open, but the bag
			// warnings below always reach it.
			SetStringToSystem(strTxt, IsUpdateTownChat);
			Toast.Rewarded(gib.iID, addNum);

			// Checks bag space after each reward. 0 empty slots gives the full-bag line, 1 to 3
			// gives the low-space line, and more than 3 gives nothing.
			int emptySLotNum = MasterItem.CalcEmptySlot();
			if(emptySLotNum == 0)
			{
				strTxt = UILabelEx.Get("您的背包已满，无法放置更多的物品！");
				SetStringToSystem(strTxt);
			}else if(emptySLotNum <= 3)
			{
				strTxt = UILabelEx.Get("您的背包空间即将不足，请及时清理，满后将不会再获得奖励物品");
				SetStringToSystem(strTxt);
			}
		}
	}

	/// <summary>
	/// 使用物品提示
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsItemBuff(CMD_Net_Mes nm)
	{
		// Builds one line from up to four buff attributes. A value of 1 or more prints as a flat
		// "+N", a positive value under 1 prints as a percent (0.15 becomes "+15%"), and the
		// negative cases mirror this (-0.2 becomes "-20%"). Zero values are skipped.
		var cmd = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);

		G_ItemBase gib = new G_ItemBase();
		ScriptInfo.GetItemBase(cmd.iID, ref gib);

		G_ItemBuff gibuff = new G_ItemBuff();
		ScriptInfo.GetItemBuff(cmd.iID, ref gibuff);

		string strTxt = UILabelEx.Get("获得");
		for( int i = 0; i < 4; i++)
		{
			if( gibuff.Attr[i].fValue > 0 )
			{
				G_ValueRange gvr = new G_ValueRange();
				ScriptInfo.GetValueRange(gibuff.Attr[i].iAID, ref gvr);
				if(gibuff.Attr[i].fValue >= 1.0f)
				{
					// Each non-zero attribute's iAID must be a key in GWord.dictAttrType, or the
					// Dictionary indexer throws KeyNotFoundException.
					strTxt += " " + UILabelEx.Get(GWord.dictAttrType[gibuff.Attr[i].iAID]) + "+" + gibuff.Attr[i].fValue + " ";
				}else
				{
					strTxt += " " + UILabelEx.Get(GWord.dictAttrType[gibuff.Attr[i].iAID]) + "+" + gibuff.Attr[i].fValue*100.0f + "% ";
				}
			}else if( gibuff.Attr[i].fValue < 0 )
			{
				G_ValueRange gvr = new G_ValueRange();
				ScriptInfo.GetValueRange(gibuff.Attr[i].iAID, ref gvr);
				if(gibuff.Attr[i].fValue <= -1.0f)
				{
					strTxt += " " + UILabelEx.Get(GWord.dictAttrType[gibuff.Attr[i].iAID]) + gibuff.Attr[i].fValue + " ";
				}else
				{
					strTxt += " " + UILabelEx.Get(GWord.dictAttrType[gibuff.Attr[i].iAID]) + gibuff.Attr[i].fValue*100.0f + "% ";
				}
			}
		}

		strTxt += UILabelEx.Get("效果");
		SetStringToSystem(strTxt);
	}

	/// <summary>
	/// 技能提示
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsSkillReceive(CMD_Net_Mes nm)
	{
		var cmd = Converter.Bytes2Struct<CMD_G_LearnSkillSuc>(nm.byteData);

		G_SkillMain gsm = new G_SkillMain();
		ScriptInfo.GetSkillMain(cmd.iSkillID, ref gsm);

		string strTxt = string.Empty;
		// A skill level of 0 is treated as newly learned, and the message links to WndSkill. Any
		// other level is reported as the new level.
		if(cmd.iSkillLevel == 0)
		{
			strTxt = UILabelEx.Format("您学会了新技能-{0}，快去{1}查看吧！", UILabelEx.Get(BytesToString(gsm.szName)),
				 PackKeyword("MainUI", "WndSkill", UILabelEx.Get("技能界面"), "00FF00"));
		}else
		{
			strTxt = UILabelEx.Format("技能{0}等级提升到{1}", UILabelEx.Get(BytesToString(gsm.szName)), cmd.iSkillLevel);
		}
		SetStringToSystem(strTxt);
	}
	
	/// <summary>
	/// 黑市自动刷新提示
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsBlackMarketRefresh(CMD_Net_Mes nm)
	{
		// The payload is not read.
		string strTxt = UILabelEx.Get("黑市内的物品已刷新");
		SetStringToSystem(strTxt);	
	}
	
	/// <summary>
	/// 宠物升级、进阶
	/// </summary>
	/// <param name="name"></param>
	/// <param name="grade"></param>
	public static void UserTipsPetUpgrade(string name, int grade)
	{
		// Called from outside with an already resolved pet name. The name is passed through
		// UILabelEx.Get before formatting.
		string strTxt = UILabelEx.Format("宠物{0}等级提升到{1}", UILabelEx.Get(name), grade);
		SetStringToSystem(strTxt);
	}
	
	/// <summary>
	/// 获得宠物
	/// </summary>
	/// <param name="name"></param>
	public static void UserTipsPetReceive(string name)
	{
		string strTxt = UILabelEx.Format("获得宠物{0}", UILabelEx.Get(name));
		SetStringToSystem(strTxt);
	}
	
	/// <summary>
	/// VIP升级
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsVipRenewals(CMD_Net_Mes nm)
	{
		// The message links to the VIP/VIPTimePanel under MainUI.
		var cmd = Converter.Bytes2Struct<CMD_G_VipRenewalSuc>(nm.byteData);
		string strTxt = UILabelEx.Format("您新开通了vip{0}等级，激活了多项专属权限，{1}！", cmd.iGrade, PackKeyword("MainUI", "VIP/VIPTimePanel", 
			UILabelEx.Get("点击查看"), "00FF00"));
		SetStringToSystem(strTxt);
	}
	
	/// <summary>
	/// vip时间过期处理
	/// </summary>
	/// <param name="bData"></param>
	public static void UserTipsVipTimeExpire(byte[] bData, int vipGrade)
	{
		// The grade comes from the caller, not from the payload. A message appears only when the
		// remaining time iTime is 0 or less.
		var cmd = Converter.Bytes2Struct<CMD_G_VipExpire>(bData);
		if (cmd.iTime <= 0)
		{	
			string strTxt = UILabelEx.Format("您的vip{0}等级已到期，多项权限已失效，{1}！", vipGrade, 
				PackKeyword("MainUI", "VIP/VIPBuyPanel", UILabelEx.Get("点击购买"), "00FF00"));
			SetStringToSystem(strTxt);
		}	
	}
	
	/// <summary>
	/// vp到期提示
	/// </summary>
	/// <param name="nm"></param>
	private void UserTipsVipInfo(CMD_Net_Mes nm)
	{
		var cmd = Converter.Bytes2Struct<CMD_G_VipInfo>(nm.byteData);
		// iTime is in seconds and is converted to days. Only 0 < days <= 3 gives a reminder:
		// 129600 seconds is 1.5 days, which falls in the "2天" bucket, and 43200 seconds (0.5 days)
		// gives "不足1天".
		float fTime = cmd.iTime /86400f;
		if(fTime <= 0 || fTime > 3)
			return;
		
		string strTxt = string.Empty;
		if(fTime <= 1)
		{
			strTxt = UILabelEx.Get("不足1天");
		}else if(fTime <= 2)
		{
			strTxt = UILabelEx.Get("2天");
		}else if(fTime <= 3)
		{
			strTxt = UILabelEx.Get("3天");
		}
		
		string strTxt2 = UILabelEx.Format("您的vip{0}等级还有{1}就到期了，{2}！", cmd.iGrade, strTxt,
			PackKeyword("MainUI", "VIP/VIPTimePanel", UILabelEx.Get("点击续费"),  "00FF00"));
		SetStringToSystem(strTxt2);
	}
	
	/// <summary>
	/// 创建战队成功提示
	/// </summary>
	/// <param name="nm"></param>
	void UserTipsFightTeamCreateSuc(CMD_Net_Mes nm)
	{
        // The team name comes from the cached ClanData base record, not from this message. Nothing
        // is shown when MyData is null.
        if (ClanData.MyData != null)
        {
            var bData = ClanData.MyData.GetData<CMD_G_FightTeamBase>((int)DATA_FIGHTTEAM.FIGHTTEAM_BASE);
            string strTxt = UILabelEx.Format("您成功创建了[00FF00]{0}[-]战队！", bData.cFightTeamName);
            SetStringToSystem(strTxt);
        }
	}
	
	void UserTipsFightTeamBase(CMD_Net_Mes nm)
	{
		
	}
	
	void UserTipsFightTeamAgree(CMD_Net_Mes nm)
	{
		// Registered for both the agree and the accept sub IDs, so both produce the same
		// joined-team line.
		var cmd = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
		string strTxt = UILabelEx.Format("您的入队申请已通过，成功加入“[00FF00]{0}[-]”！", cmd.cFightTeamName);
		SetStringToSystem(strTxt);
	}
	
	void UserTipsFightTeamMemberAdd(CMD_Net_Mes nm)
	{
		var cmd = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);
		string strTxt = UILabelEx.Format("新成员[00FF00]{0}[-]加入战队！", cmd.cNickName);
		SetStringToSystem(strTxt);
	}
	
	void SacrificeStatusUpdate(CMD_Net_Mes nm)
	{
        // Nothing is shown before login, and the payload is not decoded then.
        if (!CityMain.HasLogined())
        {
            return;
        }
		// The payload decodes as an array, and only its first element is used. The line appears
		// only when SacrificeData already holds entries and that element's iXp is 0.
		var stu = Converter.Bytes2Structs<CMD_G_WorshipStatusUpdate>(nm.byteData);
		if(SacrificeData.m_SacrificeData.Count > 0 && stu[0].iXp == 0)
		{
			G_WorshipType worshipType = new G_WorshipType();
			ScriptInfo.GetWorshipType(stu[0].iType, ref worshipType);
			string strTxt = UILabelEx.Format("您执行了一次{0}祭祀", UILabelEx.Get(ChatInput.BytesToString(worshipType.cName)));
			SetStringToSystem(strTxt);
		}
	}
	
	void SacrificeVipStatusUpdate(CMD_Net_Mes nm)
	{
        if (!CityMain.HasLogined())
        {
            return;
        }
		var stu = Converter.Bytes2Structs<CMD_G_WorshipCountUpdate>(nm.byteData);
		// The diamond variant requires existing m_DiamondData entries and a non-zero iCount in the
		// first decoded element.
		if(SacrificeData.m_DiamondData.Count > 0 && stu[0].iCount != 0)
		{
			G_WorshipType worshipType = new G_WorshipType();
			ScriptInfo.GetWorshipType(stu[0].iType, ref worshipType);
			string strTxt = UILabelEx.Format("您执行了一次{0}钻石祭祀!", UILabelEx.Get(ChatInput.BytesToString(worshipType.cName)));
			SetStringToSystem(strTxt);
		}
	}
	
	///<summary>
	///文明币，粮食，经验，潜能奖励
	///</summary>
	public static void UserTipsReward(CMD_G_MasterData old, CMD_G_MasterData now)
	{
        // Compares two master snapshots and posts one line for each resource that rose. A decrease
        // or no change posts nothing.
        if (!CityMain.HasLogined())
        {
            return;
        }
		string strTxt = string.Empty;
		int gold = now.iGold - old.iGold;
		if(gold > 0)
		{
			strTxt = UILabelEx.Get("获得金币x") + gold;
			SetStringToSystem(strTxt, IsUpdateTownChat);
		}

		int food = now.iFood - old.iFood;
		if(food >0)
		{
			strTxt = UILabelEx.Get("获得粮食x") + food;
			SetStringToSystem(strTxt, IsUpdateTownChat);
		}
		
		int gradeExp = 0;
		// Experience across level-ups adds the rest of the old level, every full level in between
		// and the progress in the new level. Old grade 5 at 80 xp with a cap of 100, now grade 7
		// at 30 xp, with grade 6 capped at 150: 100 - 80 + 30 = 50, and the loop adds 150 for a
		// total of 200.
		if(old.iGrade == now.iGrade)
		{
			gradeExp = now.iGradeXp - old.iGradeXp;
		}else
		{
			G_MasterExperience gradeInfo = new G_MasterExperience();
			ScriptInfo.GetMasterExperience(old.iGrade, ref gradeInfo);
			gradeExp = gradeInfo.iMaxExp - old.iGradeXp + now.iGradeXp;
			for (int i = old.iGrade + 1; i < now.iGrade; i++)
			{
				ScriptInfo.GetMasterExperience(i, ref gradeInfo);
				gradeExp += gradeInfo.iMaxExp;
			}
		}

		if(gradeExp > 0)
		{
			strTxt = UILabelEx.Get("获得经验x") + gradeExp;
			SetStringToSystem(strTxt, IsUpdateTownChat);
		}
		
		int potential = now.iPotential - old.iPotential;
		if(potential > 0)
		{
			strTxt = UILabelEx.Get("获得潜能x") + potential;
			SetStringToSystem(strTxt, IsUpdateTownChat);
		}
	}
	
	#region 发送聊天消息
	
	/// <summary>
	/// 聊天发送消息
	/// </summary>
	/// <param name="sub"></param>
	/// <param name="chatTxt"></param>
	public static void ChatSendMessage(CMD_GAME sub, string chatTxt)
	{
		// Only the private, world and team sub IDs send anything. Any other value leaves the
		// switch without posting.
		byte[] byData;
		int offSet = 0;
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		switch(sub)
		{
			case CMD_GAME.SUB_G_PRIVATE_CHAT:
				// The private layout mirrors ChatPrivateInfo: 4 + 32 + 4 + 32 = 72 header bytes
				// plus the UTF-8 text, with no terminator added. A nickname longer than 32 bytes
				// is cut, and a shorter one leaves zero padding.
				byData = new byte[72 + System.Text.Encoding.UTF8.GetBytes(chatTxt).Length];
				offSet = 0;
				offSet += PackuInt(ref byData, offSet, master.dwUserID);
				offSet += PackBytes(ref byData, offSet, System.Text.Encoding.UTF8.GetBytes(master.cNickName), 32);
				// The target ID comes from the name map filled by incoming chat. An unknown name
				// gives 0, and the player's own game ID is also replaced by 0.
				uint aimID = GetUserID(MasterChat.privateName);
				if (aimID == PlayerInfo.m_dwGameID)
				{
                    Debug.LogError("私聊ID为自己");
					aimID = 0;
				}
				offSet += PackuInt(ref byData, offSet, aimID);
				// The target name is copied into a fixed 32-byte field. It must encode to at most
				// 32 UTF-8 bytes, otherwise Array.Copy throws.
				byte[] byAimName = new byte[32];
				byte[] targetName = System.Text.Encoding.UTF8.GetBytes(MasterChat.privateName);
				Array.Copy(targetName, byAimName, (long)targetName.Length);
				offSet += PackBytes(ref byData, offSet, byAimName, 32);
				offSet += PackBytes(ref byData, offSet, System.Text.Encoding.UTF8.GetBytes(chatTxt), System.Text.Encoding.UTF8.GetBytes(chatTxt).Length);
				HandleGameNetMessage.PostNetData(byData, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT);
				break;
			case CMD_GAME.SUB_G_WORLD_CHAT:
				// World and team chat share the 4 + 32 = 36-byte header, and only the sub ID they
				// post under differs.
				byData = new byte[36 + System.Text.Encoding.UTF8.GetBytes(chatTxt).Length];
				offSet = 0;
				offSet += PackuInt(ref byData, offSet, master.dwUserID);
				offSet += PackBytes(ref byData, offSet, System.Text.Encoding.UTF8.GetBytes(master.cNickName), 32);
				offSet += PackBytes(ref byData, offSet, System.Text.Encoding.UTF8.GetBytes(chatTxt), System.Text.Encoding.UTF8.GetBytes(chatTxt).Length);
				HandleGameNetMessage.PostNetData(byData, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_WORLD_CHAT);
				break;
			case CMD_GAME.SUB_G_FIGHTTEAM_CHAT:
				byData = new byte[36 + System.Text.Encoding.UTF8.GetBytes(chatTxt).Length];
				offSet = 0;
				offSet += PackuInt(ref byData, offSet, master.dwUserID);
				offSet += PackBytes(ref byData, offSet, System.Text.Encoding.UTF8.GetBytes(master.cNickName), 32);
				offSet += PackBytes(ref byData, offSet, System.Text.Encoding.UTF8.GetBytes(chatTxt), System.Text.Encoding.UTF8.GetBytes(chatTxt).Length);
				HandleGameNetMessage.PostNetData(byData, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_FIGHTTEAM_CHAT);
				break;
		}
	}
	
	#endregion

	#region 静态工具函数

	/// <summary>
	/// 获得用户ID
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public static uint GetUserID(string name)
	{
		// Looks up the ID by exact name. An unknown name returns 0. A match with the player's own
		// ID is logged as an error but still returned.
		if(userInfo.ContainsKey(name))
		{
			Debug.Log("返回用户信息：name = " + name + ", ID = " + userInfo[name]);
			if ((uint)userInfo[name] == PlayerInfo.m_dwGameID)
			{
				Debug.LogError("用户ID相同，错误了？？？？？？？");
			}
			return (uint)userInfo[name];
		}
		Debug.Log("没有查找到合适用户名");
		return 0;
    }
	
	/// <summary>
	/// 获得用户姓名
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public static string GetUserName(uint id)
    {
		// Scans the map linearly and returns the first name bound to the ID, or an empty string if
		// none is bound.
		foreach(var kvp in userInfo)
		{
			if((uint)kvp.Value == id)
			{
				return (string)kvp.Key;
			}
		}
		return string.Empty;
    }

	public static string BytesToString(byte[] data)
	{
		// Decodes the bytes as UTF-8 and keeps the part before the first NUL, so a zero-padded
		// field such as "ab\0\0" becomes "ab".
		string[] strParts = System.Text.Encoding.UTF8.GetString(data).Split('\0');
		return strParts[0].TrimEnd('\0');
	}

	/// <summary>
	/// Every call adds a system channel entry. The flag only decides whether the formatted text
	/// also reaches the town chat strip.
	/// </summary>
	public static void SetStringToSystem(string txt, bool flag = true)
	{
		ChatInput.ChatWholeInfo(ChatChannelType.SYSTEM, txt);
		ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
		if (flag)
		{
			TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(txt));
		}
	}
	
	/// <summary>
	/// Posts a team channel line under the given sender. isSystem is passed to both the stored
	/// entry and the town strip formatting.
	/// </summary>
	public static void SetStringToTeam(string name, uint id, string txt, bool isSystem = false)
	{
		ChatInput.ChatWholeInfo(ChatChannelType.TEAM, txt, name, id, null, 0, isSystem, false);
		ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count-1]);
		TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(txt, name, id, true, isSystem));
	}

	/// <summary>
	/// Reads 4 bytes at startIndex through Converter.Bytes2Int and returns 4, which the caller adds
	/// to its running offset. At least 4 bytes must remain, or Array.Copy throws.
	/// </summary>
	private static int UnpackuInt(byte[] Byte, int startIndex, ref uint value)
    {
        byte[] src = new byte[sizeof(int)];
        Array.Copy(Byte, startIndex, src, 0, sizeof(int));
		value = (uint)Converter.Bytes2Int(src);
        return sizeof(int);
    }

	/// <summary>
	/// Returns len even if the text ends early, so fixed-width fields always advance the offset by
	/// their full width.
	/// </summary>
	private static int UnpackBytes(byte[] Byte, int startIndex, ref string aimByte, int len)
    {
        byte[] des = new byte[len];
        Array.Copy(Byte, startIndex, des, 0, len);
		aimByte = ChatInput.BytesToString(des);
        return len;
    }

	/// <summary>
	/// Writes the 4 bytes produced by Converter.Int2Bytes at startIndex and returns 4 for the
	/// caller's offset.
	/// </summary>
	private static int PackuInt(ref byte[] Byte, int startIndex, uint value)
    {
        byte[] src = new byte[sizeof(int)];
		src = Converter.Int2Bytes((int)value);
        Array.Copy(src, 0, Byte, startIndex, sizeof(int));
        return sizeof(int);
    }
    
    private static int PackBytes(ref byte[] Byte, int startIndex, byte[] aimByte, int len)
    {
        // Copies at most len bytes but always returns len. A 10-byte nickname in a 32-byte field
        // copies 10 bytes, leaves 22 zero bytes from the new array, and advances the offset by 32.
        Array.Copy(aimByte, 0, Byte, startIndex, len > aimByte.Length ? aimByte.Length : len);
		return len;
    }
	
	#endregion

	/// <summary>
	/// 打造聊天中含有关键词的消息
	/// </summary>
	/// <param name="sType"></param>
	/// <param name="ID"></param>
	/// <param name="name"></param>
	/// <param name="color"></param>
	/// <returns></returns>
	public static string PackKeyword(string sType, string ID, string name, string color = "")
	{
		// Produces "<keyword><type,id>name<->", for example "<keyword><MainUI,WndSkill>技能界面<->". A
		// non-empty color wraps it as "[00FF00]...[-]".
		string str = "<keyword><" + sType + "," + ID + ">" + UILabelEx.Get(name) + "<->";

		if (color != string.Empty)
		{
			str = "[" + color + "]" + str + "[-]";
		}

		return str;
	}
}
