/*
 * Receives the server's dungeon, battle and sweep messages, routes each one by its main and sub
 * command to a parser method, and writes the results into shared static state such as
 * DuplicateData, BattleMain, TownMain and the trusteeship window fields. Awake fills a
 * key-to-method-name table and subscribes to each command pair, and HandleNetMsg then invokes the
 * matching private method by name through Unity's SendMessage. Four battle messages each set one
 * bit of a counter, and Update starts the battle only once all four bits are present. Loading the
 * battle scene is split across frames: LoadBattle requests a screenshot, and LateUpdate
 * instantiates the loading prefab after the capture flag clears.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class DuplicateMessage : GameMsgHandler
{
    /// <summary>
    /// Star ceilings copied into BattleMain.m_StarMax: difficulty 0 uses 6, and any higher
    /// difficulty uses 4.
    /// </summary>
    public const int NormalStarMax = 6;
    public const int DifficultStarMax = 4;

    /// <summary>
    /// Target bitmask for fightingMessageCount: monster 0x00001, master 0x00010, fight info 0x00100
    /// and reward 0x01000 OR together to 0x1111.
    /// </summary>
    private const int FIGHTING_MESSAGE_NUM = 0x1111;

    /// <summary>
    /// Passed to GuideStory.FinishBattle when a non-spectated battle completes, then reset to 0 in
    /// the same step.
    /// </summary>
    public static int lastBattleResult = 0;
    /// <summary>
    /// Bitmask of battle parts received so far; OR is used, so a repeated message does not push the
    /// value past the target.
    /// </summary>
    private int fightingMessageCount;

    /// <summary>
    /// Chooses between a direct guide-story finish (false) and loading the battle scene as a replay
    /// (true) once all battle parts have arrived.
    /// </summary>
    public static bool IsLookingFighting = false;

    public static bool m_ReOpen = false; // 进入场景标记，true为重新进入

    /// <summary>
    /// 消息映射容器 - 不要删除
    /// </summary>
    private Dictionary<long, object> MesParser = new Dictionary<long, object>();

    #region 加载战斗场景

    /// <summary>
    /// Set by LoadBattle and cleared by LateUpdate once the prefab load has been requested, so the
    /// prefab is added only once per request.
    /// </summary>
    public static bool flagBattle = false;

    /// <summary>
    /// Callback run when the LoadBattle prefab is instantiated: it places it at z -1.8, keeps it
    /// alive across the level switch, and then loads the Battle level.
    /// </summary>
    static AssetBundleLoader.DelegateAdded onLoadBattleAdded = delegate(GameObject go)
    {
        go.transform.localPosition = new Vector3(0, 0, -1.8f);
        DontDestroyOnLoad(go);
        Loading.LoadLevel("Battle");
        TeamDuplicateMessage.mIsBattle = true;
    };

    #endregion

    /// <summary>
    /// Registration happens in Awake so the table and subscriptions exist before any Start or
    /// network dispatch on this object.
    /// </summary>
    void Awake()
    {
        Debug.Log("注册消息");
        RegisterMsg();
    }

    // Use this for initialization
    void Start()
    {
        // Clears any partial battle bitmask left from before this component started.
        fightingMessageCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; equality means all four bits are set, and a spectate message alone
        // (0x01100) still needs the monster and master bits.
        if (fightingMessageCount == FIGHTING_MESSAGE_NUM)
        {
            // 开始冲刺消息收集 - 加载战斗场景
            TeamDuplicateMessage.mIsBattle = true;
            if (IsLookingFighting == false)
            {
                // Without spectating, the guide story is started and finished right away with the
                // stored result instead of loading the battle scene.
                GuideStory.StartBattle(DuplicateWorldMap.entryWorldSceneID, DuplicateScenario.sceneSelectID);
                GuideStory.FinishBattle(DuplicateWorldMap.entryWorldSceneID, DuplicateScenario.sceneSelectID, lastBattleResult);
                lastBattleResult = 0;
            }
            else
            {
                LoadBattle();
            }
            
            // Resetting the bitmask makes the next battle wait for a full new set of four
            // messages.
            fightingMessageCount = 0;

            DuplicateScenario.m_EntryID = 1;

        }
    }

    #region 加载战斗场景

    /// <summary>
    /// Runs after Update so that a LoadBattle call made this frame waits for the screenshot before
    /// the scene load starts.
    /// </summary>
    void LateUpdate()
    {
        // 截图后 加载场景
        if (flagBattle == true && ScreenCapture.CaptureFlag == false)
        {
            flagBattle = false;

            // The prefab load is asynchronous; the scene switch itself happens in
            // onLoadBattleAdded.
            AssetBundleLoader.AddChild(null, "DynamicPrefabs/LoadBattle", null, onLoadBattleAdded);

        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    /// <param name="main">消息类型</param>
    /// <param name="sub">消息子类型</param>
    /// <param name="parser">消息解析函数名</param>
    void Regist(CMD_GAME main, CMD_GAME sub, string parser)
    {
        // Subscribes this handler to the command pair; the table entry below lets HandleNetMsg
        // find the method to call.
        RegisterNetEvent(main, sub);
        // Key packs main into the high 32 bits and sub into the low bits, e.g. main 5, sub 3 gives
        // 0x0000000500000003. Dictionary.Add throws if the same pair is registered twice.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMsg()
    {
        // Each string must match a private method of this class exactly, because dispatch calls it
        // by name through SendMessage; renaming a method without updating its string stops it from
        // being reached.
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_WORLD_SCENE_INFO, "DuplicateEventWorldMapInfo");
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SCENE_INFO, "DuplicateEventScenarioInfo");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_INFO, "SceneInfoUpdate");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_GET_REWARD_FINISH, "DuplicateEventReward");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_FIGHTING_MARK, "DuplicateEventStrategy");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_ERROR, "DuplicateEventFightingError");
        Regist(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_BUY_STATMINA_SUC, "DuplicateEventBuyStatminaSuc");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_DUPLICATE_MASTER_DATA, "DuplicateMasterData");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_PVE, "DuplicateEventFightingInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_LOOK, "DuplicateEventFightingLooking");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_MOSTER_INFO, "DuplicateEventMonsterInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_MASTER, "DuplicateEventMasterInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD, "DuplicateEventFightingRewardInfo");
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR, "FightingError");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_NO_FIGHTING_RECORD, "NoFightingRecord");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SUC, "RaidsSuccess");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_REWARD, "RadisReward");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SPEED_INFO, "RadisSpeedInfo");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUG_G_RAIDS_FAIL, "RadisFail");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_RECORD, "RaidsRecord");
        Regist(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SPEED_DIAMOD, "RaidsSpeedDiamod");
    }

    /// <summary>
    /// 消息分发
    /// </summary>
    /// <param name="netData"></param>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Builds the key the same way as Regist; pairs that were never registered are ignored
        // silently.
        long key = ((long)netData.dwMainID << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(key))
        {
            Debug.Log("Mes: " + (CMD_GAME)netData.dwMainID + ":" + (CMD_GAME)netData.dwSubID);
            // SendMessage looks the method up by name on this GameObject and passes netData as its
            // single argument.
            SendMessage((string)MesParser[key], netData);
        }
    }
    #endregion

    #region 解析

    private void DuplicateEventWorldMapInfo(CMD_Net_Mes nm)
    {
    }

    private void DuplicateEventStrategy(CMD_Net_Mes nm)
    {
        // Stored in a static field so the enemy info window can read it later.
        WndEnemyInfo.markInfo = Converter.Bytes2Struct<CMD_G_MarkInfo>(nm.byteData);

        // The strategy button is only switched on here, never off, and only when the current
        // difficulty's entry is positive.
        if (WndEnemyInfo.markInfo.bLookFighting[DuplicateScenario.iDifficultyCur] > 0)
        {
            WndEnemyInfo.ButtonStrategyActive(true);
        }
    }

    private void DuplicateEventReward(CMD_Net_Mes nm)
    {
        CMD_G_GetRewardFinish get_data = Converter.Bytes2Struct<CMD_G_GetRewardFinish>(nm.byteData);
        // Applies the reward to the world scene the player entered, not to one carried in the
        // message.
        DuplicateData.SetRewardInfo(DuplicateWorldMap.entryWorldSceneID, get_data.iReward);

        Reward.isUpdate = true;

        CMD_G_MasterData master = TownMain.GetMasterInfo();
        // Fields are overwritten with the server's values rather than incremented, so the message
        // carries totals.
        master.iGradeXp = get_data.iExperience;
        master.iGold = get_data.iGold;
        master.iPotential = get_data.iPotential;
        master.iDiamond = get_data.iDiamond;
        TownMain.SetMasterInfo(master, false);
    }

    /// <summary>
    /// 进入的时候的返回
    /// </summary>
    /// <param name="nm"></param>
    private void DuplicateEventScenarioInfo(CMD_Net_Mes nm)
    {
        // 1 解析头
        int headByteSize = Marshal.SizeOf(typeof(CMD_G_SceneInfo));
        // The header must fit before anything is read; a null or short payload is logged and
        // dropped with no state changed.
        if (nm.byteData == null || nm.byteData.Length < headByteSize)
        {
            Debug.LogError("副本信息长度错误");
            return;
        }
        // The header is marshalled through unmanaged memory, freed right after conversion.
        IntPtr infoPtr = Marshal.AllocHGlobal(headByteSize);
        Marshal.Copy(nm.byteData, 0, infoPtr, headByteSize);
        CMD_G_SceneInfo info = (CMD_G_SceneInfo)Marshal.PtrToStructure(infoPtr, typeof(CMD_G_SceneInfo));
        Marshal.FreeHGlobal(infoPtr);
        Debug.Log("副本解析长度：加密=" + info.bCompress + ", 次数=" + info.iBuyFightingSize + ", 奖励=" + info.iRewardSize + ", 场景=" + info.iSceneSize);

        // 2 解压缩数据
        byte[] buffer = new byte[nm.byteData.Length - headByteSize];
        Array.Copy(nm.byteData, headByteSize, buffer, 0, nm.dwDataSize - headByteSize);
        // When bCompress is positive the whole body is LZF-decompressed first, so every size below
        // refers to decompressed bytes.
        if (info.bCompress > 0)
        {
            buffer = CLZF2.DllDecompress(buffer);
        }

        // 3 解析 购买次数 = copy/ptrtostruct
        int recordSize = 0;
        int buySize = info.iBuyFightingSize;
        // The buy block must hold at least one Int32 and fit in the buffer; only its first four
        // bytes are read as the count.
        if (buffer == null || buySize < Marshal.SizeOf(typeof(System.Int32)) || buySize > buffer.Length)
        {
            Debug.LogError("购买次数长度错误,长度 = " + buySize);
            return;
        }
        infoPtr = Marshal.AllocHGlobal(buySize);
        Marshal.Copy(buffer, 0, infoPtr, buySize);
        int buyNum = (int)Marshal.PtrToStructure(infoPtr, typeof(System.Int32));
        Marshal.FreeHGlobal(infoPtr);
        DuplicateData.mBuyFightingNum = buyNum;
        Debug.Log("购买次数 = " + buyNum);

        // 4 解析 奖励
        int rewardSize = info.iRewardSize;
        recordSize = Marshal.SizeOf(typeof(CMD_G_WorldReward));
        // The reward block must be a whole number of records and end inside the buffer; the long
        // cast stops the sum from overflowing int. An early return here leaves the buy count
        // already stored.
        if (rewardSize < 0 || rewardSize % recordSize != 0 || (long)buySize + rewardSize > buffer.Length)
        {
            Debug.LogError("奖励信息长度错误,长度 = " + rewardSize);
            return;
        }
        // One unmanaged buffer is reused for every record and freed after the loop. Example:
        // buySize 4, a record of 8 bytes and rewardSize 16 give two records at offsets 4 and 12.
        infoPtr = Marshal.AllocHGlobal(recordSize);
        for (int i = 0; i < rewardSize / recordSize; i++)
        {
            Marshal.Copy(buffer, buySize + recordSize * i, infoPtr, recordSize);
            CMD_G_WorldReward reward = (CMD_G_WorldReward)Marshal.PtrToStructure(infoPtr, typeof(CMD_G_WorldReward));
            DuplicateData.SetRewardInfo(reward.iWorldSceneID, reward.iRewardID);
        }
        Marshal.FreeHGlobal(infoPtr);

        // 5 解析 场景
        int sceneSize = info.iSceneSize;
        recordSize = Marshal.SizeOf(typeof(SceneInfo));
        // Scene records start after the buy and reward blocks; in the example above they begin at
        // offset 20.
        if (sceneSize < 0 || sceneSize % recordSize != 0 || (long)buySize + rewardSize + sceneSize > buffer.Length)
        {
            Debug.LogError("场景信息长度错误，长度 = " + sceneSize);
            return;
        }
        infoPtr = Marshal.AllocHGlobal(recordSize);
        for (int i = 0; i < sceneSize / recordSize; i++)
        {
            Marshal.Copy(buffer, buySize + rewardSize + recordSize * i, infoPtr, recordSize);
            SceneInfo sceneInfo = (SceneInfo)Marshal.PtrToStructure(infoPtr, typeof(SceneInfo));
            DuplicateData.SetSceneInfo(sceneInfo);
        }
        Marshal.FreeHGlobal(infoPtr);
    }

    private void SceneInfoUpdate(CMD_Net_Mes nm)
    {
        // The whole payload is treated as a packed array of SceneInfo, each stored through
        // SetSceneInfo.
        SceneInfo[] info = Converter.Bytes2Structs<SceneInfo>(nm.byteData);
        foreach (SceneInfo d in info)
        {
            DuplicateData.SetSceneInfo(d);
        }
    }

    private void DuplicateEventFightingError(CMD_Net_Mes nm)
    {
        CMD_G_ErrorScene err = new CMD_G_ErrorScene();
        err = Converter.Bytes2Struct<CMD_G_ErrorScene>(nm.byteData);

        // Unlisted error codes reach default and show nothing.
        switch ((ENUM_DUPLICATE)err.cbErrorScene)
        {
            case ENUM_DUPLICATE.ERROR_FOOD: //食物不足
                Toast.ShowForce(UILabelEx.Get("食物不足"), null,"DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_DUPLICATE.ERROR_PPHYSICAL://体力不足
                PopUpWindow.PopUpStaminaAskBuy(err.iDiamod);
                break;
            case ENUM_DUPLICATE.ERROR_GOODS: //道具不足
                Toast.ShowForce(UILabelEx.Get("道具不足"), null,"DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_DUPLICATE.ERROR_CONDITION: //开启条件不足
                Toast.ShowForce(UILabelEx.Get("开启条件不足"), null,"DynamicPrefabs/UIToast/Toast");

                // Several cases reset entryIDTemp to the scene actually entered, undoing a pending
                // selection that the server refused.
                DuplicateWorldMap.entryIDTemp = DuplicateWorldMap.entryWorldSceneID;
                break;
            case ENUM_DUPLICATE.ERROR_PAYDIAMOD: //钻石不足
                
                break;
            case ENUM_DUPLICATE.ERROR_NO_NUM://购买体力次数已达上限
				//跳购买钻石的提示
				WndEnemyInfo.m_DiamondNum=err.iDiamod;
				PopUpWindow.PopUpDiamonFee();
                break;
            case ENUM_DUPLICATE.ERROR_DATA: //数据错误
                Toast.ShowForce(UILabelEx.Get("数据错误"), null,"DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_DUPLICATE.ERROR_WORLD_GRADE: //世界副本等级不足
                G_WorldScene worldInfo = new G_WorldScene();
                // Config lookups take the world index plus one, the same offset used for
                // m_iSceneBg.
                ScriptInfo.GetWorldScene(DuplicateWorldMap.entryIDTemp + 1, ref worldInfo);

                Toast.ShowForce(UILabelEx.Format("领主达到{0}级开启{1}副本", worldInfo.iEnterGroup, UILabelEx.Get(ChatInput.BytesToString(worldInfo.cSceneName))), null,"DynamicPrefabs/UIToast/Toast");
                DuplicateWorldMap.entryIDTemp = DuplicateWorldMap.entryWorldSceneID;
                break;
            case ENUM_DUPLICATE.ERROR_SCENE_GRADE: // 副本场景等级不足
                G_FightingScene spotInfo = new G_FightingScene();
                // Looks up the selected scene with the +1 offset. Example: sceneSelectID 3 reads
                // config scene 4.
                ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID + 1, DuplicateScenario.iDifficultyCur, ref spotInfo);

                Toast.ShowForce(UILabelEx.Format("需要领主等级{0}级开启", spotInfo.iOpenGrade), null,"DynamicPrefabs/UIToast/Toast");
                DuplicateWorldMap.entryIDTemp = DuplicateWorldMap.entryWorldSceneID;
                break;
            case ENUM_DUPLICATE.ERROR_DIAMOD: // 钻石不足 - 提示充钻页面
                PopUpWindow.PopUpDiamondAskBuy();
                break;
            case ENUM_DUPLICATE.ERROR_TASK: // 副本场景任务不足
                G_TaskRelation task = new G_TaskRelation();
                ScriptInfo.GetTaskInfo(err.iTaskID, ref task);
                Toast.ShowForce(UILabelEx.Format("请先完成任务{0}", UILabelEx.Get(ChatMessage.BytesToString(task.cTaskName))), null,"DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_DUPLICATE.ERROR_DIFFICULTY: // 需要通过较低难度副本
                Toast.ShowForce(UILabelEx.Get("请先通过该副本的较低难度"), null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_DUPLICATE.ERROR_MAX_NUM: // 副本挑战达到上限
                Toast.ShowForce(UILabelEx.Get("该副本当天挑战已达上限"), null,"DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_DUPLICATE.ERROR_PASS_SCENE: // 未通关上个副本
                G_FightingScene preInfo = new G_FightingScene();
                // Without the +1 this reads the preceding scene: sceneSelectID 3 reads config
                // scene 3, whose name fills the message.
                ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, (DuplicateScenario.sceneSelectID), DuplicateScenario.iDifficultyCur, ref preInfo);
                Toast.ShowForce(UILabelEx.Format("请先通过上一个副本{0}",UILabelEx.Get(ChatMessage.BytesToString(preInfo.cSceneName))),null,"DynamicPrefabs/UIToast/Toast");

                break;
            default:
                break;
        }
    }

    private void DuplicateEventBuyStatminaSuc(CMD_Net_Mes nm)
    {
        CMD_G_BuyStatminaSuc buyStatmina = new CMD_G_BuyStatminaSuc();
        buyStatmina = Converter.Bytes2Struct<CMD_G_BuyStatminaSuc>(nm.byteData);

        switch ((ENUM_BuyStatmina)buyStatmina.cbBuySuc)
        {
            case ENUM_BuyStatmina.BUYSTATMINA_SUC:
                CMD_G_MasterData master = TownMain.GetMasterInfo();
                // Stamina and diamonds are set to the server's totals, not incremented.
                master.iStamina = buyStatmina.iStatmina;
                master.iDiamond = buyStatmina.iDiamod;
                TownMain.SetMasterInfo(master, false);
                // Re-runs the battle check only when the enemy info window currently exists.
                if (MasterWnd.GetInstance<WndEnemyInfo>() != null)
                {
                    WndEnemyInfo.CheckBattle();
                }
                break;
            case ENUM_BuyStatmina.BUYSTATMINA_NO_NUM:
                MessageBox.Show(MessageBox.MB.F_OK, UILabelEx.Get("购买体力次数已达上限！"));
                break;
            case ENUM_BuyStatmina.BUYSTATMINA_NO_DIAMOD:
                PopUpWindow.PopUpDiamondAskBuy();
                break;

        }
    }

    /// <summary>
    /// Replaces seven fields of the cached master data with server values; unlike the reward
    /// handler it passes true to SetMasterInfo.
    /// </summary>
    private void DuplicateMasterData(CMD_Net_Mes nm ) 
    {
        Debug.Log("副本领主信息更新");
        CMD_G_DuplicateMasterData masterData = new CMD_G_DuplicateMasterData();
        masterData = Converter.Bytes2Struct<CMD_G_DuplicateMasterData>(nm.byteData);
        CMD_G_MasterData info = TownMain.GetMasterInfo();
        info.iGradeXp     = masterData.iExperience;
        info.iGold        = masterData.iGold;
        info.iDiamond     = masterData.iDiamond;
        info.iPotential   = masterData.iPotential;
        info.iSkillSoul   = masterData.iSkillPoint;
        info.iStamina     = masterData.iStamina;
        info.iFood        = masterData.iFood;
		TownMain.SetMasterInfo(info, true);
	}

    /// <summary>
    /// 副本战斗信息
    /// 这是最后到达的协议
    /// </summary>
    /// <param name="nm"></param>
    private void DuplicateEventFightingInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到副本战斗信息");

        // Passed means the selected scene at the current difficulty already has at least one star.
        BattleMain.m_bScenarioPassed = (DuplicateScenario.mSceneInfoEx[DuplicateScenario.sceneSelectID][DuplicateScenario.iDifficultyCur].sceneInfo.iSceneStar > 0) ? true : false;
        // Example: difficulty 0 gives 6, difficulty 2 gives 4.
        BattleMain.m_StarMax = (DuplicateScenario.iDifficultyCur > 0) ? DifficultStarMax : NormalStarMax;
        BattleMain.m_iSceneBg = DuplicateWorldMap.entryWorldSceneID + 1;
        BattleMain.SetFightData(nm);

        if (IsLookingFighting == false)
        {
            BattleMain.m_BattleType = BattleMain.BattleType.Duplicate;
        }
        else
        {
            BattleMain.m_BattleType = BattleMain.BattleType.Replay;
        }

        // Marks the fight-info bit; the battle starts in Update only once the other three bits are
        // also present.
        fightingMessageCount |= 0x00100;
    }

    /// <summary>
    /// 观战战斗信息
    /// 这是最后到达的协议
    /// </summary>
    /// <param name="nm"></param>
    private void DuplicateEventFightingLooking(CMD_Net_Mes nm)
    {
        Debug.Log("收到观战战斗信息");

        BattleMain.m_iSceneBg = DuplicateWorldMap.entryWorldSceneID + 1;
        BattleMain.SetFightData(nm);
        BattleMain.m_BattleType = BattleMain.BattleType.Replay;

        // Sets both the fight-info and reward bits, so a spectate still needs the monster and
        // master messages to reach 0x1111.
        fightingMessageCount |= 0x01100;
    }

    private void DuplicateEventMonsterInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到怪物信息");

        fightingMessageCount |= 0x00001;
        BattleMain.SetMonsterData(nm);
    }
    private void DuplicateEventMasterInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到领主信息");

        fightingMessageCount |= 0x00010;
        BattleMain.SetMasterData(nm);
    }

    private void DuplicateEventFightingRewardInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到副本战斗奖励信息");

        fightingMessageCount |= 0x01000;
        BattleMain.SetResultData(nm);
    }

    /// <summary>
    /// 战斗加载错误
    /// </summary>
    /// <param name="nm"></param>
    private void FightingError(CMD_Net_Mes nm)
    {
        MessageBox.Show(MessageBox.MB.F_OK, UILabelEx.Get("战斗加载错误！"));
        // Returns the master status to town after the failure message.
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
    }

    private void NoFightingRecord(CMD_Net_Mes nm)
    {
        MessageBox.Show(MessageBox.MB.F_OK, UILabelEx.Get("该副本目前尚未有攻略。"));        
    }

    private void RaidsRecord(CMD_Net_Mes nm)
    {
        CMD_G_RaidsRecord rel = Converter.Bytes2Struct<CMD_G_RaidsRecord>(nm.byteData);
        Debug.Log("扫荡记录----, 次数=" + rel.iAllTime + "当前次数=" + rel.iCurrentTime + "剩余时间 = " + rel.lTime);

        // When lTime is 0 the sweep has ended, so the current count is advanced by one to include
        // settlement. Example: iCurrentTime 4 and lTime 0 initialise with 5.
        int num = (rel.lTime == 0L) ? 1 : 0; // 如果已经扫荡结束，加上结算
        DuplicateData.mTrusteeship = new DuplicateTrusteeship();
        DuplicateData.mTrusteeship.Init(rel.iWorldID, rel.iSceneID, rel.iDifficulty, rel.iAllTime, rel.iCurrentTime + num, rel.lTime, true);


        // 如果当前场景关闭，跳转场景
        if (MasterWnd.GetInstance<DuplicateScenario>() != null && !EnterGame.mIsFirstEntry)
        {
            MasterWnd.Create("Duplicate/WndTrusteeship", null, null);
        }
    }

    private void RaidsSpeedDiamod(CMD_Net_Mes nm)
    {
        CMD_G_RaidsSpeedDiamod diamod = Converter.Bytes2Struct<CMD_G_RaidsSpeedDiamod>(nm.byteData);
        Debug.Log("扫荡加速钻石=" + diamod.iDiamod);

        // The cost is kept as signed; Math.Abs shows it, and ButtonDiamondSpeed adds it to the
        // balance.
        DuplicateData.mTrusteeship.mDiamond = diamod.iDiamod;

        // On confirm, the message box calls ButtonDiamondSpeed on this object by name.
        MessageBox.Show(MessageBox.MB.F_CONFIRM, UILabelEx.Format("是否花费{0}钻石，立刻完成扫荡", System.Math.Abs(diamod.iDiamod)),
            gameObject, "ButtonDiamondSpeed");

    }

    /// <summary>
    /// Checks the balance before sending. Example: 20 diamonds plus a cost of -30 gives -10, so the
    /// buy prompt appears; 50 would send -30.
    /// </summary>
    private void ButtonDiamondSpeed()
    {
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        if (master.iDiamond + DuplicateData.mTrusteeship.mDiamond < 0)
        {
            PopUpWindow.PopUpDiamondAskBuy();
            return;
        }

        CMD_G_RaidsSpeed speed = new CMD_G_RaidsSpeed();
        speed.dwUserID = PlayerInfo.m_dwGameID;
        speed.iDiamod = DuplicateData.mTrusteeship.mDiamond;
        byte[] data = Converter.Struct2Bytes<CMD_G_RaidsSpeed>(speed);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_RAIDS_SPEED);
    }

    private void RaidsSuccess(CMD_Net_Mes nm)
    {
        CMD_G_RaidsSuc suc = Converter.Bytes2Struct<CMD_G_RaidsSuc>(nm.byteData);
        Debug.Log("请求扫荡成功，剩余时间=" + suc.lTime);

        // Starts a fresh sweep from the player's current selection, WndTrusteeship.mCount runs and
        // a current count of 0.
        DuplicateData.mTrusteeship = new DuplicateTrusteeship();
        DuplicateData.mTrusteeship.Init(DuplicateWorldMap.entryWorldSceneID, DuplicateScenario.sceneSelectID
            , DuplicateScenario.iDifficultyCur, WndTrusteeship.mCount, 0, suc.lTime, true);
        DuplicateData.mTrusteeship.RadisPlaying(suc.lTime);

        if(WndTrusteeship.mState == (int)TrusteeshipState.TITLE)
        {
            WndTrusteeship.mIsUpdate = true;
        }
    }

    /// <summary>
    /// 剩余时间和当前次数匹配后的扫荡失败
    /// </summary>
    private void RadisFail(CMD_Net_Mes nm)
    {
        CMD_G_RaidsFail fail = Converter.Bytes2Struct<CMD_G_RaidsFail>(nm.byteData);

        Debug.Log((ENUM_RaidFail)fail.iFailReason);

        // A sweep already cancelled is closed on any failure, and the window is not refreshed.
        if (DuplicateData.mTrusteeship.mState == TrusteeshipState.CANCLE)
        {
            DuplicateData.mTrusteeship.RaidClose();
            return;
        }
 
        switch ((ENUM_RaidFail)fail.iFailReason)
        {
            case ENUM_RaidFail.RAID_BAG:
                Toast.Show("背包不足，停止扫荡", null, "DynamicPrefabs/UIToast/Toast");
                DuplicateData.mTrusteeship.RaidStop();
                break;
            case ENUM_RaidFail.RAID_DATA:
                DuplicateData.mTrusteeship.RaidClose();
                break;
            case ENUM_RaidFail.RAID_STAMINA:
                Toast.Show("体力不足，停止扫荡", null, "DynamicPrefabs/UIToast/Toast");
                DuplicateData.mTrusteeship.RaidStop();
                break;
            case ENUM_RaidFail.RAID_STOP:
                DuplicateData.mTrusteeship.RaidStop();
                break;
            case ENUM_RaidFail.RAID_STATUS:
            case ENUM_RaidFail.RAID_TIME:
                // Status and time mismatches realign the sweep to the server time instead of
                // stopping it.
                DuplicateData.mTrusteeship.TimeMatch(fail.lTime); // 所有协议都收到后，再改变标记
                break;
        }

        // Every other path, including unlisted reasons, flags the sweep window for refresh.
        WndTrusteeship.mIsUpdate = true;
    }

    /// <summary>
    /// 扫荡时奖励
    /// </summary>
    private void RadisReward(CMD_Net_Mes nm)
    {
        CMD_G_RaidsReward[] rel = Converter.Bytes2Structs<CMD_G_RaidsReward>(nm.byteData);
        foreach (CMD_G_RaidsReward reward in rel)
        {
            // Rewards are stored under a one-based run number: iCurrentTime 0 is run 1.
            DuplicateData.mTrusteeship.mRaidsRewardMap[reward.iCurrentTime + 1] = reward;
            DuplicateData.mTrusteeship.Next(reward.lTime, reward.iCurrentTime + 1);

            Debug.Log("扫荡当前次数" + reward.iCurrentTime + ", 金币：" + reward.iGold + ", 经验" + reward.iExperience);
        }
        Debug.Log("扫荡奖励,剩余时间" + rel[rel.Length - 1].lTime);

        // The last record's remaining time decides the end: 0 stops the sweep.
        if (rel[rel.Length - 1].lTime == 0L)
        {
            DuplicateData.mTrusteeship.RaidStop();
            WndTrusteeship.mIsUpdate = true;
        }

        // 播放奖励界面 
        if (!WndTrusteeship.mIsExit)
        {
            return;
        }

        RewardList newRwardList = WndTrusteeship.mGameObject.transform.FindChild("Left - Tips/Frame").GetComponent<RewardList>();
        newRwardList.SetText(WndTrusteeship.RewardText());
        WndTrusteeship.mIsUpdate = true;
    }

    /// <summary>
    /// 钻石不足
    /// </summary>
    private void RadisSpeedInfo(CMD_Net_Mes nm)
    {
        CMD_G_RaidsInfo info = Converter.Bytes2Struct<CMD_G_RaidsInfo>(nm.byteData);

        switch ((ENUM_RaidSpeed)info.iSpeedInfo)
        {
            case ENUM_RaidSpeed.RAIDSPEED_DIAMOD:
                PopUpWindow.PopUpDiamondAskBuy();
                break;
            case ENUM_RaidSpeed.RAIDSPEED_BAG:
                Toast.Show("扫荡加速失败，背包格子不足", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_RaidSpeed.RAIDSPEED_STAMINA:
                Toast.Show("扫荡加速失败，体力不足", null, "DynamicPrefabs/UIToast/Toast");
                break;
        }

        // Whatever the reason code, a speed-up failure stops the sweep and refreshes the window.
        DuplicateData.mTrusteeship.RaidStop();
        WndTrusteeship.mIsUpdate = true;
    }

    #endregion

    /// <summary>
    /// 截图后加载战斗场景
    /// </summary>
    public static void LoadBattle()
    {
        // Only flags are set here; LateUpdate starts the scene load once ScreenCapture.CaptureFlag
        // is false again.
        flagBattle = true;
        ScreenCapture.CaptureFlag = true;
    }
}
