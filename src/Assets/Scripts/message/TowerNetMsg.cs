/*
 * Handles the client side of the tower mode's network traffic: it decodes incoming tower and
 * tower-battle messages and builds and sends tower requests. Start stores the component in a
 * static field and registers a fixed set of (main ID, sub ID) pairs. HandleNetMsg switches on the
 * main ID and then the sub ID, and passes the payload bytes to one private handler per message.
 * The handlers decode the bytes with Converter, update shared state in TowerAreaData, TownMain,
 * BattleMain and MasterData, and then refresh TowerMainPanel or show a toast. The static Send
 * methods fill a request struct with the player's game ID, serialize it and send it under
 * MAIN_G_ELEMENT_TOWER. Message types that are waiting to be shown collect in m_iMsgType through
 * AddMsgType and are played by ShowMsg; both reach the list through the static field, so neither
 * does anything before Start runs or after OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerNetMsg : GameMsgHandler
{
    /// <summary>
    /// Static handle to the live component. Start sets it and OnDestroy clears it. Instance,
    /// ShowMsg and AddMsgType read it, and the two methods skip all their work while it is null.
    /// </summary>
    private static TowerNetMsg m_hInstance = null;
	// Use this for initialization
	void Start () {
        // The handle is published before any pair is registered, so any static method that runs
        // after registration can already reach m_iMsgType.
        m_hInstance = this;
        // Every pair registered here has a matching case in HandleNetMsg. A new pair also needs a
        // case there, or it falls into a default branch that only logs an error.
        // SUB_G_ELEMENT_TOWER_SCENCE_INFO appears under both main IDs. Under MAIN_G_ENTER_ENV it
        // is decoded as one struct, and under MAIN_G_ELEMENT_TOWER as an array.
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR_CHANGE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FRIEND_HELP);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_EXIT_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_ADD);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FAIL);
        // Full tower data arrives under MAIN_G_ENTER_ENV, and updates arrive under
        // MAIN_G_ELEMENT_TOWER with SUB_G_TOWER_DATA_UPDATE. Both are decoded as a CMD_G_TowerData
        // array.
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_DATA_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_DATA_UPDATE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_GET_TREASURE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_USE_TREASURE_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_USE_TREASURE_FAIL);
        // The slot-award info sent on entry has its own sub ID, but HandleNetMsg routes it to the
        // same handler as SUB_G_TOWER_SLOTAWARD_UPDATE.
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_SLOTAWARD_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_MSG_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TOWER_FIGHT_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_UPDATE);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_LOOK_FIGHT_NO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_FIGHT_ADD);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_DATA_REFRESH);
        RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_FRIEND_OCCUPY_SLOT);

        // These three battle-start messages arrive under MAIN_G_FIGHTING_EVENT and are handled
        // inline in HandleNetMsg rather than by a named handler.
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVE);
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVP);
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVP_LOOK);
	
	}
	
    private void OnDestroy()
    {
        // The static handle is cleared before unregistering, so static callers stop using this
        // component as it is destroyed.
        m_hInstance = null;
        UnregisterNetEventSelf();
    }

    /// <summary>
    /// Dispatches in two levels: first on the main ID, then on the sub ID within it. Any pair
    /// without a case, at either level, is logged with both IDs cast to CMD_GAME and is otherwise
    /// ignored.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO:
                            {
                                // The single-struct form updates one checkpoint and may record the
                                // player's slot. It does not refresh the panel.
                                RecvTowerSceneInfo(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_DATA_INFO:
                            {
                                SUB_G_TOWER_DATA_INFO(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_SLOTAWARD_INFO:
                            {
                                // The entry-time slot-award info reuses the update handler, so it
                                // also stores the award and may drop the player's slot ownership.
                                SUB_G_TOWER_SLOTAWARD_UPDATE(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_MSG_INFO:
                            {
                                SUB_G_TOWER_MSG_INFO(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_FIGHT_INFO:
                            {
                                SUB_G_TOWER_FIGHT_INFO(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_INFO:
                            {
                                SUB_G_ELEMENT_TOWER_EVENT_INFO(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_INFO:
                            {
                                SUB_G_ELEMENT_TOWER_HELP_INFO(netData.byteData);
                                break;
                            }
                        default:
                            {
                                Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
                                break;
                            }
                    }
                    break;
                }
            case CMD_GAME.MAIN_G_ELEMENT_TOWER:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_INFO:
                            {
                                // The array form refreshes every listed checkpoint and then
                                // redraws the panel once.
                                RecvTowerSceneListInfo(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR_CHANGE:
                            {
                                RecvTowerFloorChange(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE:
                            {
                                SUB_G_ELEMENT_TOWER_OCCUPY_LOSE(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC:
                            {
                                SUB_G_ELEMENT_TOWER_OCCUPY_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST:
                            {
                                SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_FAIL:
                            {
                                SUB_G_ELEMENT_TOWER_HELP_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_SUC:
                            {
                                SUB_G_ELEMENT_TOWER_HELP_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_FRIEND_HELP:
                            {
                                SUB_G_ELEMENT_TOWER_FRIEND_HELP(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_EVENT_ADD:
                            {
                                SUB_G_ELEMENT_TOWER_EVENT_ADD(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FAIL:
                            {
                                SUB_G_ELEMENT_TOWER_LOOK_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_ELEMENT_TOWER_EXIT_SUC:
                            {
                                SUB_G_ELEMENT_TOWER_EXIT_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_DATA_UPDATE:
                            {
                                SUB_G_TOWER_DATA_UPDATE(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_PASS_APPLY_SUC:
                            {
                                SUB_G_TOWER_PASS_APPLY_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_PASS_APPLY_FAIL:
                            {
                                SUB_G_TOWER_PASS_APPLY_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_PASS_SUC:
                            {
                                SUB_G_TOWER_PASS_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_RAIDS_SUC:
                            {
                                SUB_G_TOWER_RAIDS_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_RAIDS_FAIL:
                            {
                                SUB_G_TOWER_RAIDS_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_GET_TREASURE:
                            {
                                SUB_G_TOWER_GET_TREASURE(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_USE_TREASURE_SUC:
                            {
                                SUB_G_TOWER_USE_TREASURE_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_USE_TREASURE_FAIL:
                            {
                                SUB_G_TOWER_USE_TREASURE_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_SLOTAWARD_UPDATE:
                            {
                                SUB_G_TOWER_SLOTAWARD_UPDATE(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_SLOTAWARD_SUC:
                            {
                                SUB_G_TOWER_SLOTAWARD_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_SLOTAWARD_FAIL:
                            {
                                SUB_G_TOWER_SLOTAWARD_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_LOOK_FIGHT_NO:
                            {
                                SUB_G_TOWER_LOOK_FIGHT_NO(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_FIGHT_ADD:
                            {
                                SUB_G_TOWER_FIGHT_ADD(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_FAIL:
                            {
                                SUB_G_TOWER_TREASURE_ABANDON_FAIL(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON_SUC:
                            {
                                SUB_G_TOWER_TREASURE_ABANDON_SUC(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_DATA_REFRESH:
                            {
                                SUB_G_TOWER_DATA_REFRESH(netData.byteData);
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_FRIEND_OCCUPY_SLOT:
                            {
                                SUB_G_TOWER_FRIEND_OCCUPY_SLOT(netData.byteData);
                                break;
                            }
                        default:
                            {
                                Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
                                break;
                            }
                    }
                    break;
                }
            case CMD_GAME.MAIN_G_FIGHTING_EVENT:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_TOWER_CP_PASS_PVE:
                            {
                                // The status becomes battle before the battle data is stored.
                                // LoadBattle runs only when IsBattleDataFull reports true;
                                // otherwise this branch just records the PVE data.
                                MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
                                BattleMultiplayer.SetTowerPVE(netData);
                                if (BattleMain.IsBattleDataFull())
                                {
                                    DuplicateMessage.LoadBattle();
                                }
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_CP_PASS_PVP:
                            {
                                MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
                                // Same as the PVE branch, except that the data goes through
                                // SetTowerPVP.
                                BattleMultiplayer.SetTowerPVP(netData);
                                if (BattleMain.IsBattleDataFull())
                                {
                                    DuplicateMessage.LoadBattle();
                                }
                                break;
                            }
                        case CMD_GAME.SUB_G_TOWER_CP_PASS_PVP_LOOK:
                            {
                                // The replay-viewing variant stores the data with SetTowerPVP like
                                // a PVP fight, but calls LoadBattle without checking
                                // IsBattleDataFull.
                                MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
                                BattleMultiplayer.SetTowerPVP(netData);
                                DuplicateMessage.LoadBattle();
                                break;
                            }
                        default:
                            {
                                Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
                                break;
                            }
                    }
                    break;
                }
            default:
                {
                    Debug.LogError("error msg:MainID = " + (CMD_GAME)netData.dwMainID + " SubID = " + (CMD_GAME)netData.dwSubID);
                    break;
                }
        }

    }


    #region msg send interface

    /// <summary>
    /// Sends a request for scene info on tower iAreaID, covering floors iFloorLow to iFloorHigh,
    /// tagged with the player's game ID.
    /// </summary>
    public static void SendEnterArea(int iAreaID, int iFloorLow, int iFloorHigh)
    {
        CMD_G_ElementTowerInfoApply elementTowerInfoApply = new CMD_G_ElementTowerInfoApply();
        elementTowerInfoApply.dwUserID = PlayerInfo.m_dwGameID;
        elementTowerInfoApply.iTowerID = iAreaID;
        elementTowerInfoApply.iFloorLow = iFloorLow;
        elementTowerInfoApply.iFloorHigh = iFloorHigh;
        // Every send method follows the same three steps: fill a struct, serialize it with
        // Converter.Struct2Bytes, and send it with the main and sub IDs.
        byte[] bytes = Converter.Struct2Bytes<CMD_G_ElementTowerInfoApply>(elementTowerInfoApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_SCENCE_APPLY);
    }

    public static void SendOutArea(int iTowerID)
    {
        CMD_G_ElementTowerExitApply exitApply = new CMD_G_ElementTowerExitApply();
        exitApply.dwUserID = PlayerInfo.m_dwGameID;
        // The request struct's field is named iTower rather than iTowerID; the ID passed in goes
        // there.
        exitApply.iTower = iTowerID;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_ElementTowerExitApply>(exitApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_EXIT_APPLY);
    }

    /// <summary>
    /// Sends a request to occupy slot iSlotID on checkpoint iCPID of tower iTowerID. iType is
    /// passed through unchanged in the request.
    /// </summary>
    public static void SendOccupySlot(int iTowerID, int iCPID,int iSlotID, int iType)
    {
        CMD_G_ElementFloorOccupyApply elementFloorOccupyApply = new CMD_G_ElementFloorOccupyApply();
        elementFloorOccupyApply.dwUserID = PlayerInfo.m_dwGameID;
        elementFloorOccupyApply.iTower = iTowerID;
        // The checkpoint ID is written into the iFoor field. Receive handlers also look
        // checkpoints up by an iFoor value, so in this protocol the floor field carries the
        // checkpoint ID.
        elementFloorOccupyApply.iFoor = iCPID;
        elementFloorOccupyApply.iSlotID = iSlotID;
        elementFloorOccupyApply.iType = iType;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_ElementFloorOccupyApply>(elementFloorOccupyApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_APPLY);
    }

    public static void SendGiveupSlot(int iTowerID, int iCPID, int iSlotID)
    {
        CMD_G_ElementFloorGiveupApply elementFloorGiveupApply = new CMD_G_ElementFloorGiveupApply();
        // This request's user field is dwUID, unlike the dwUserID used by the other requests.
        elementFloorGiveupApply.dwUID = PlayerInfo.m_dwGameID;
        elementFloorGiveupApply.iTower = iTowerID;
        elementFloorGiveupApply.iFoor = iCPID;
        elementFloorGiveupApply.iSlot = iSlotID;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_ElementFloorGiveupApply>(elementFloorGiveupApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR_GIVEUP_APPLY);
    }

    /// <summary>
    /// Sends a help request for friend dwFriendID's slot iSlotID on checkpoint iCPID. A failure
    /// comes back as SUB_G_ELEMENT_TOWER_HELP_FAIL and is shown by its handler.
    /// </summary>
    public static void SendHelpSlot(int iTowerID, int iCPID, uint dwFriendID, int iSlotID)
    {
        CMD_G_ElementFloorHelpApply elementFoorHelpApply = new CMD_G_ElementFloorHelpApply();
        elementFoorHelpApply.dwUserID = PlayerInfo.m_dwGameID;
        elementFoorHelpApply.iTower = iTowerID;
        elementFoorHelpApply.iFoor = iCPID;
        elementFoorHelpApply.dwFriendID = dwFriendID;
        elementFoorHelpApply.iSlot = iSlotID;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_ElementFloorHelpApply>(elementFoorHelpApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_HELP_APPLY);
    }

    /// <summary>
    /// Sends a request to fight checkpoint iCPID. The pass-apply success and fail replies are
    /// handled by SUB_G_TOWER_PASS_APPLY_SUC and SUB_G_TOWER_PASS_APPLY_FAIL.
    /// </summary>
    public static void SendPassCheckpoint(int iCPID)
    {
        CMD_G_TowerPassApply passApply = new CMD_G_TowerPassApply();
        passApply.dwUserID = PlayerInfo.m_dwGameID;
        passApply.iCPID = iCPID;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_TowerPassApply>(passApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY);
    }
    
    /// <summary>
    /// Sends a raid request over the checkpoint range iBegin to iEnd. SUB_G_TOWER_RAIDS_SUC later
    /// compares the returned checkpoint with TowerAreaData.GetCanRaidsCPID to detect an early stop.
    /// </summary>
    public static void SendRaidsCheckpoint(int iBegin, int iEnd)
    {
        CMD_G_TowerRaidsApply raidsApply = new CMD_G_TowerRaidsApply();
        raidsApply.dwUserID = PlayerInfo.m_dwGameID;
        raidsApply.iBeginCPID = iBegin;
        raidsApply.iEndCPID = iEnd;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_TowerRaidsApply>(raidsApply);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS);
    }

    /// <summary>
    /// Sends a request to use treasure iTreasur on checkpoint iCPID; iUseType goes to the server as
    /// given. On success, SUB_G_TOWER_USE_TREASURE_SUC removes the treasure locally.
    /// </summary>
    public static void SendUseTreasure(int iCPID, int iTreasur, int iUseType)
    {
        CMD_G_TowerUseTreasure towerUseTreasure = new CMD_G_TowerUseTreasure();
        towerUseTreasure.dwUserID = PlayerInfo.m_dwGameID;
        towerUseTreasure.iCPID = iCPID;
        towerUseTreasure.iTreasureID = iTreasur;
        towerUseTreasure.iUseType = iUseType;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_TowerUseTreasure>(towerUseTreasure);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_USE_TREASURE);
    }

    public static void SendSlotAwardApply(int iFloor, int iSlot)
    {
        CMD_G_TowerSlotAwardGet towerSlotAwardGet = new CMD_G_TowerSlotAwardGet();
        towerSlotAwardGet.dwUserID = PlayerInfo.m_dwGameID;
        towerSlotAwardGet.iFloor = iFloor;
        towerSlotAwardGet.iSlot = iSlot;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_TowerSlotAwardGet>(towerSlotAwardGet);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_SLOTAWARD_GET);
    }

    /// <summary>
    /// Builds one read entry per index, pairing iTime[i] with iType[i]. iType is read with the same
    /// index, so it must be at least as long as iTime, or the loop throws IndexOutOfRangeException.
    /// </summary>
    public static void SendTowerMsgRead(long[] iTime, int[] iType)
    {
        CMD_G_TowerMSGRead[] towerMSGRead = new CMD_G_TowerMSGRead[iTime.Length];
        for (int i = 0; i < iTime.Length; i++)
        {
            towerMSGRead[i].dwUserID = PlayerInfo.m_dwGameID;
            towerMSGRead[i].iTime = iTime[i];
            towerMSGRead[i].iType = iType[i];
        }
        // All entries go out in one packet: the whole array is serialized with Structs2Bytes
        // rather than sent struct by struct.
        byte[] bytes = Converter.Structs2Bytes<CMD_G_TowerMSGRead>(towerMSGRead);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_MSG_READ);
    }
    
    /// <summary>
    /// Sends a request to look at a fight on checkpoint iCPID, identified by iTime. The sub ID is
    /// SUB_G_TOWER_LOOK_FIGHT.
    /// </summary>
    public static void SendTowerLookFight(int iCPID, int iTime)
    {
        CMD_G_TowerLookFight lookFight = new CMD_G_TowerLookFight();
        lookFight.dwUserID = PlayerInfo.m_dwGameID;
        lookFight.iCPID = iCPID;
        lookFight.iTime = iTime;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_TowerLookFight>(lookFight);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_LOOK_FIGHT);
    }

    /// <summary>
    /// Sends a request to abandon treasure iTreasureID on checkpoint iCPID. The success reply
    /// carries only the checkpoint ID.
    /// </summary>
    public static void SendTreasureGiveup(int iCPID, int iTreasureID)
    {
        CMD_G_TowerTreasureAbandon treasureAbandon = new CMD_G_TowerTreasureAbandon();
        treasureAbandon.dwUserID = PlayerInfo.m_dwGameID;
        treasureAbandon.iCPID = iCPID;
        treasureAbandon.iTreasureID = iTreasureID;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_TowerTreasureAbandon>(treasureAbandon);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_TREASURE_ABANDON);
    }

    /// <summary>
    /// Sends a request to view a recorded fight by its 64-bit fighting ID. The fail reply is
    /// handled by SUB_G_ELEMENT_TOWER_LOOK_FAIL, which shows a toast.
    /// </summary>
    public static void SendTowerLookRecode(long iFightingID)
    {
        CMD_G_ElementLookFighting lookFight = new CMD_G_ElementLookFighting();
        lookFight.dwUserID = PlayerInfo.m_dwGameID;
        lookFight.iFightingID = iFightingID;
        byte[] bytes = Converter.Struct2Bytes<CMD_G_ElementLookFighting>(lookFight);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_LOOK_FIGHTING);
    }
    
    #endregion

    #region msg recive handle
    /// <summary>
    /// 添加好友发送协议
    /// </summary>
    /// <param name="userInfo"></param>
    private void SendAddFriend(ElemTowerUserInfo userInfo)
    {
        // Forwards only the user ID and nickname from the tower user info to SocialData.
        SocialData.SendAddFriend(userInfo.dwUser, userInfo.cNickName);
    }

    private void RecvTowerSceneInfo(byte[] bData)
    {
        // The payload is decoded as exactly one CMD_G_ElementTowerInfo. The checkpoint is found by
        // its iFoor value, and an unknown ID is logged and the whole message dropped.
        CMD_G_ElementTowerInfo towerSceneInfo = Converter.Bytes2Struct<CMD_G_ElementTowerInfo>(bData);
        TowerCheckpointData checkpoint = TowerAreaData.GetCheckpointByID(towerSceneInfo.iFoor);
        if (checkpoint == null)
        {
            Debug.LogError("error id = " + towerSceneInfo.iFoor);
            return;
        }
        checkpoint.SetInfo(towerSceneInfo);
        // FindMySlot returns -1 when the player holds no slot on this checkpoint. Any other value
        // is treated as the player's slot index and recorded with GetSlot.
        int iIndex = checkpoint.FindMySlot();
        if (iIndex != -1)
            TowerAreaData.GetSlot(checkpoint, iIndex);
    }

    private void SUB_G_TOWER_DATA_INFO(byte[] bData)
    {
        // The payload is an array of CMD_G_TowerData that replaces the tower data. The panel is
        // then refreshed with a null checkpoint argument.
        CMD_G_TowerData[] towerData = Converter.Bytes2Structs<CMD_G_TowerData>(bData);
        TowerAreaData.SetTowerData(towerData);
        TowerMainPanel.UpdateDis(null);
    }

    private void RecvTowerSceneListInfo(byte[] bData)
    {
        CMD_G_ElementTowerInfo[] towerSceneInfo = Converter.Bytes2Structs<CMD_G_ElementTowerInfo>(bData);
        // An unknown checkpoint ID skips only that entry with continue, so the remaining entries
        // are still applied before the single refresh.
        foreach(var item in towerSceneInfo)
        {
            TowerCheckpointData checkpoint = TowerAreaData.GetCheckpointByID(item.iFoor);
            if (checkpoint == null)
            {
                Debug.LogError("error id = " + item.iFoor);
                continue;
            }
            checkpoint.SetInfo(item);
        }
        TowerMainPanel.UpdateDis(null);      
    }

    private void RecvTowerFloorChange(byte[] bData)
    {
        // Decodes one slot change for a checkpoint and decides whether the player has just lost or
        // just gained the slot.
        CMD_G_ElementFloor floorInfo = Converter.Bytes2Struct<CMD_G_ElementFloor>(bData);
        
        TowerCheckpointData checkpoint = TowerAreaData.GetCheckpointByID(floorInfo.iFoor);
        if (checkpoint == null)
        {
            Debug.LogError("error id = " + floorInfo.iFoor);
            return;
        }
        // Read before SetInfo replaces the checkpoint's info, so it says whether the player held
        // this slot before the update. bIsMySlot reads the new owner from the payload. Comparing
        // the two gives the transition.
        bool bIsMyCP = checkpoint.IsMySlot(floorInfo.iSlotID);
        bool bIsMySlot = (floorInfo.slotInfo.userInfo.dwUser == PlayerInfo.m_dwGameID) ? true : false;
        checkpoint.SetInfo(floorInfo);
        // Lost the slot: it was the player's before and now belongs to someone else. Example: the
        // player held slot 2 and the update names user 205 as the owner, so LoseSlot runs and a
        // chat line and toast name the new owner. If the update names user 0, LoseSlot still runs
        // but no message is shown.
        if(bIsMyCP && !bIsMySlot)
        {
            TowerAreaData.LoseSlot();
            if (floorInfo.slotInfo.userInfo.dwUser != 0/*没被占领 虽然这样判有点不厚道*/)
            {                
                // The checkpoint name is trimmed and localized. The new owner's nickname is
                // trimmed and wrapped by ChatMessage.PackKeyword with the user ID and a colour, so
                // the chat line and the toast are built from separate strings.
                string recode = UILabelEx.Get(Converter.RealTrim(checkpoint.GetCheckPoint().cName));
                string nickName = Converter.RealTrim(floorInfo.slotInfo.userInfo.cNickName);
                
                string strRecode = UILabelEx.Format("您在 {0} 的关卡被", recode);
                strRecode += ChatMessage.PackKeyword(UILabelEx.Get("用户"), floorInfo.slotInfo.userInfo.dwUser.ToString(), nickName, "FFF600");
                strRecode += " " + UILabelEx.Get("占领了");
                ChatMessage.SetStringToSystem(strRecode);
                Toast.Show(UILabelEx.Format("您在 {0} 的关卡被 {1} 占领了", recode, nickName), null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        else if (!bIsMyCP && bIsMySlot)
        {
            // Gained the slot: it was not the player's before and the new owner is the player, so
            // the slot is recorded. If neither case applies, only the checkpoint info changes.
            TowerAreaData.GetSlot(checkpoint, floorInfo.iSlotID);
        }
        // The changed checkpoint is redrawn in every case that got past the ID check.
        TowerMainPanel.UpdateDis(checkpoint);
    }

    private void SUB_G_ELEMENT_TOWER_OCCUPY_LOSE(byte[] bData)
    {
        // The error code selects a toast. The cost in costRes is applied afterwards in every case,
        // including unknown codes, which are only logged.
        CMD_G_ElementFloorOccupyFail elementFoorOccupyFail = Converter.Bytes2Struct<CMD_G_ElementFloorOccupyFail>(bData);
        switch (elementFoorOccupyFail.iErrorCode)
        {
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_ALEADY_FAIL:
                {
                    Toast.Show("您已经占领了该点!", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_FIGHT_FAIL:
                {
                    // A fight failure shows no toast here; it is handled after the switch by
                    // starting a battle.
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_TOWER_FAIL:
                {
                    Toast.Show("没有这个点哦，亲！", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_FOOR_FAIL:
                {
                    Toast.Show("没有这一层哦，亲！", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_SLOT_FAIL:
                {
                    Toast.Show("没有这个资源点,或者资源点没有开,或者资源点没有满足关卡启动条件", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_RES:
                {
                    Toast.Show("资源不足", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_NO_TIMES_FAIL:
                {
                    Toast.Show("占领次数不足", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_RESTYPE_ERR:
                {
                    Toast.Show("强攻资源类型错误", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            default:
                {
                    Debug.LogError("unknow error !");
                    break;
                }
        }
        // For a fight failure, the status becomes battle before PrepareBatter. PrepareBatter sets
        // it back to town if the battle data is not yet full.
        if (elementFoorOccupyFail.iErrorCode == ENUM_ElementFoorOccupyFail.EEFOF_OCCUPY_FIGHT_FAIL)
        {
            MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
            SetNomalReward(elementFoorOccupyFail.costRes);
            PrepareBatter(elementFoorOccupyFail.iFoor);
        }
        else
        {
            SetNomalReward(elementFoorOccupyFail.costRes);
        }
    }

    private void SUB_G_ELEMENT_TOWER_OCCUPY_SUC(byte[] bData)
    {
        // On success, the checkpoint info is replaced, the player's ownership of iSlot is recorded
        // and the cost is applied.
        CMD_G_ElementFloorOccupySuc elementFoorOccupySuc = Converter.Bytes2Struct<CMD_G_ElementFloorOccupySuc>(bData);
        TowerCheckpointData checkpoint = TowerAreaData.GetCheckpointByID(elementFoorOccupySuc.iFoor);
        if (checkpoint == null)
        {
            Debug.LogError("error id = " + elementFoorOccupySuc.iFoor);
            return;
        }
        checkpoint.SetInfo(elementFoorOccupySuc);
        TowerAreaData.GetSlot(checkpoint, elementFoorOccupySuc.iSlot);
        SetNomalReward(elementFoorOccupySuc.costRes);
        // A battle is prepared only when TowerMainPanel.m_bNeedLoadBatter is set; otherwise the
        // occupation ends without one.
        if(TowerMainPanel.m_bNeedLoadBatter)
        {
            MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
            PrepareBatter(elementFoorOccupySuc.iFoor);
        }
    }

    private void SUB_G_ELEMENT_TOWER_FOCUSOCCUPY_COST(byte[] bData)
    {
        // The payload is a single int. It is assigned to iDiamond rather than subtracted, so the
        // server value replaces the stored diamond count. The master data is read, changed and
        // written back through SetMasterInfo.
        int goldCost = Converter.Bytes2Int(bData);
        CMD_G_MasterData md = TownMain.GetMasterInfo();
        md.iDiamond = goldCost;
        TownMain.SetMasterInfo(md);
    }

    private void SUB_G_ELEMENT_TOWER_HELP_FAIL(byte[] bData)
    {
        CMD_G_ElementFloorHelpFail elementFoorHelpFail = Converter.Bytes2Struct<CMD_G_ElementFloorHelpFail>(bData);
        // The raw code is cast to ENUM_ElementFoorHelpFail, and each known value shows its own
        // toast.
        switch ((ENUM_ElementFoorHelpFail)elementFoorHelpFail.iErrorCode)
        {
            case ENUM_ElementFoorHelpFail.EEFHF_HELP_ALEADY_FAIL:
                {
                    Toast.Show("你已经协助过了，别太贪心哦，亲！", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorHelpFail.EEFHF_NO_FRIEND_FAIL:
                {
                    Toast.Show("他还不是你的好友！", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorHelpFail.EEFHF_FRIEND_NO_SLOT_FAIL:
                {
                    Toast.Show("这个点现在不属于你的好友！", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
            case ENUM_ElementFoorHelpFail.EEFHF_HELP_FULL_FAIL:
                {
                    Toast.Show("协助满！", null, "DynamicPrefabs/UIToast/Toast"); 
                    break;
                }
            case ENUM_ElementFoorHelpFail.EEFHF_HELP_MAX_FAIL:
                {
                    Toast.Show("今日协助次数已用完", null, "DynamicPrefabs/UIToast/Toast"); 
                    break;
                }
            case ENUM_ElementFoorHelpFail.EEFHF_HELP_NO_PASS:
                {
                    Toast.Show("必须先通关次关卡！", null, "DynamicPrefabs/UIToast/Toast"); 
                    break;
                }
            case ENUM_ElementFoorHelpFail.EEFHF_ONCE_A_DAY:
                {
                    Toast.Show("一个好友一天只能祝福一次", null, "DynamicPrefabs/UIToast/Toast"); 
                    break;
                }
            default:
                {
                    // An unknown code still tells the player that the help failed, as well as
                    // logging an error.
                    Toast.Show("祝福失败", null, "DynamicPrefabs/UIToast/Toast");
                    Debug.LogError("unknow error !");
                    break;
                }
        }
    }

    private void SUB_G_ELEMENT_TOWER_HELP_SUC(byte[] bData)
    {
        CMD_G_HelpReward helpReward = Converter.Bytes2Struct<CMD_G_HelpReward>(bData);
        // The reward is applied first. Then the master data's iTowerHelpTime goes up by one and is
        // written back, and the friend is added to the helped set, which
        // SUB_G_ELEMENT_TOWER_HELP_INFO also fills.
        SetNomalReward(helpReward.normalReward);
        CMD_G_MasterData data = TownMain.GetMasterInfo();
        data.iTowerHelpTime++;
        TownMain.SetMasterInfo(data);
        TowerAreaData.AddHelpedFriend(helpReward.dwF_ID);
        Toast.Show("祝福成功",null,"DynamicPrefabs/UIToast/Toast");
    }

    private void SUB_G_ELEMENT_TOWER_FRIEND_HELP(byte[] bData)
    {
        // A friend's help changes a checkpoint's info. Unlike RecvTowerFloorChange, there is no
        // ownership check here; the checkpoint is simply updated and redrawn.
        CMD_G_ElementFloor floorInfo = Converter.Bytes2Struct<CMD_G_ElementFloor>(bData);
        TowerCheckpointData checkpoint = TowerAreaData.GetCheckpointByID(floorInfo.iFoor);
        if (checkpoint == null)
        {
            Debug.LogError("error id  = " + floorInfo.iFoor);
            return;
        }
        checkpoint.SetInfo(floorInfo);
        TowerMainPanel.UpdateDis(checkpoint);
    }

    private void SUB_G_ELEMENT_TOWER_EVENT_ADD(byte[] bData)
    {
        // Reuses the event-info parser to append the new records, then queues the TOWER message
        // type. AddMsgType also sets TowerMainPanel.m_bHasNewRecode for that type. ShowMsg plays
        // the queue at once if the main scene is showing.
        SUB_G_ELEMENT_TOWER_EVENT_INFO(bData);
        AddMsgType(ENUM_TowerMsgType.TOWER);
        ShowMsg();
        TowerMainPanel.UpdateDis();
    }

    private void SUB_G_ELEMENT_TOWER_LOOK_FAIL(byte[] bData)
    {
        Toast.Show("查看战报失败", null, "DynamicPrefabs/UIToast/Toast");
    }

    private void SUB_G_ELEMENT_TOWER_EXIT_SUC(byte[] bData)
    {
    }

    void SUB_G_ELEMENT_TOWER_HARVEST(byte[] bData)
    {

    }

    void SUB_G_TOWER_DATA_UPDATE(byte[] bData)
    {
        // Same as SUB_G_TOWER_DATA_INFO, but it also refreshes the treasure display.
        CMD_G_TowerData[] towerData = Converter.Bytes2Structs<CMD_G_TowerData>(bData);
        TowerAreaData.SetTowerData(towerData);
        TowerMainPanel.UpdateDis(null);
        TowerMainPanel.UpdateTreasure();
    }

    void SUB_G_TOWER_PASS_APPLY_SUC(byte[] bData)
    {       
        Toast.Show("申请成功，等待进入战斗！", null, "DynamicPrefabs/UIToast/Toast");
    }


    void SUB_G_TOWER_PASS_APPLY_FAIL(byte[] bData)
    {
        // The payload is a single int error code. It is shown through ParsePassErrorCode first,
        // whatever its value.
        int iErrorCode = Converter.Bytes2Int(bData);
        ParsePassErrorCode((ENUM_TowerPassApplyFail)iErrorCode);
        // A full bag still sends the client into the battle flow. The result data is empty, and
        // the area comes from the player's next checkpoint.
        if (iErrorCode == (int)ENUM_TowerPassApplyFail.ETPF_BAG_FULL)
        {
            BattleMain.SetResultData(new CMD_G_FightingReward());
            G_TowerCheckPoint g_checkpoint = new G_TowerCheckPoint();
            int id = TowerAreaData.iMyNextCPID;
            if (ScriptInfo.G_GetTowerCheckPoint(id, ref g_checkpoint) == 0)
            {
                Debug.LogError("error id  = " + id);
            }
            // The second argument is true when the next checkpoint has already been reached.
            // Example: with iMyMaxCPID 12 and iMyNextCPID 13, 13 <= 12 is false. A failed lookup
            // is only logged, and g_checkpoint is used as it stands.
            BattleMain.SetTowerParam(g_checkpoint.iAreaID, (id <= TowerAreaData.iMyMaxCPID));
            if (BattleMain.IsBattleDataFull())
            {
                DuplicateMessage.LoadBattle();
            }
        }
    }

    void SUB_G_TOWER_PASS_SUC(byte[] bData)
    {       
        // The status becomes battle before the pass reward is applied and the battle result is
        // prepared.
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        CMD_G_TowerPassReward towerPassReward = Converter.Bytes2Struct<CMD_G_TowerPassReward>(bData);
        CMD_G_TowerData towerData = new CMD_G_TowerData();
        towerData.iCPID = towerPassReward.iCPID;
        // Builds a one-entry CMD_G_TowerData for the passed checkpoint, with iTime set to 1 and
        // the treasure from the reply.
        towerData.iTime = 1;
        towerData.iTreasureID = towerPassReward.iTreasure;
        // The first-pass flag is computed before SetTowerData is called. Example: with iMyMaxCPID
        // 12 and iCPID 13 it is set, and SetTowerParam below gets false.
        if (towerData.iCPID > TowerAreaData.iMyMaxCPID)
        {
            TowerFirstPassPanel.m_bHasNewPass = true;
        }
        TowerAreaData.SetTowerData(towerData);
            
        CMD_G_MasterData md = TownMain.GetMasterInfo();
        CMD_G_FightingReward fightReward = new CMD_G_FightingReward();
        // gReward is treated as new totals, and each field of the result gets the difference from
        // the current master data. Example: gold now 500 and reward gold 650 gives iGold 150. md
        // is only read here and is not written back.
        SetFightReward(ref fightReward, ref towerPassReward.gReward, ref md);
        // The result holds 16 goods slots, but only the first four are filled, from iItemID and
        // iItemNum. The score becomes iStarCount.
        fightReward.iGoods = new int[16];
        fightReward.iGoodsCount = new int[16];
        fightReward.iStarCount = towerPassReward.iScore;
        for(int i = 0;i < 4;i++)
        {
            fightReward.iGoods[i] = towerPassReward.iItemID[i];
            fightReward.iGoodsCount[i] = towerPassReward.iItemNum[i];
        }        
        BattleMain.SetResultData(fightReward);       

        G_TowerCheckPoint g_checkpoint = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(towerPassReward.iCPID, ref g_checkpoint) == 0)
        {
            Debug.LogError("error id  = " + towerPassReward.iCPID);
        }
        // This time the second argument is the negation of the first-pass flag rather than a
        // checkpoint comparison.
        BattleMain.SetTowerParam(g_checkpoint.iAreaID, !TowerFirstPassPanel.m_bHasNewPass);
        if (BattleMain.IsBattleDataFull())
        {
            DuplicateMessage.LoadBattle();
        }

        G_TowerArea g_area = new G_TowerArea();
        if (ScriptInfo.G_GetTowerArea(g_checkpoint.iAreaID,ref g_area) == 0)
        {
            Debug.LogError("error id = " + g_checkpoint.iAreaID);
        }
        // Passing an area's last checkpoint, iEndCPID, looks up the area whose ID is one higher.
        // If that area exists, a toast names it as newly unlocked; if not, the method returns
        // quietly.
        if (towerPassReward.iCPID == g_area.iEndCPID)
        {
            if (ScriptInfo.G_GetTowerArea(g_checkpoint.iAreaID + 1, ref g_area) == 0)
            {
                return;
            }
            Toast.Show(UILabelEx.Format("解锁新区域：[2dcf22]{0}[-]", UILabelEx.Get(Converter.RealTrim(g_area.cName))), null, "DynamicPrefabs/UIToast/Toast");
        }

    }

    void SUB_G_TOWER_RAIDS_SUC(byte[] bData)
    {
        CMD_G_TowerPassReward towerPassReward = Converter.Bytes2Struct<CMD_G_TowerPassReward>(bData);

        // The raid reward is applied before anything else.
        SetNomalReward(towerPassReward.gReward);
        // A non-zero checkpoint below the raid limit means the raid stopped early, and the toast
        // blames the bag. Example: the limit is 20 and the reply says 15, so the toast shows and
        // the panel moves to 15.
        if (towerPassReward.iCPID != 0 && towerPassReward.iCPID < TowerAreaData.GetCanRaidsCPID())
        {
            Toast.Show("背包不足，停止扫荡", null, "DynamicPrefabs/UIToast/Toast");
        }
        // A zero checkpoint is replaced by the one after the player's current checkpoint, taken
        // from TowerMethod.GetNextCPID.
        if(towerPassReward.iCPID == 0)
        {
            towerPassReward.iCPID = TowerMethod.GetNextCPID(TowerAreaData.iMyCurCPID);
        }
        TowerCheckpointData tower = TowerAreaData.GetCheckpointByID(towerPassReward.iCPID);
        if (tower == null)
        {
            Debug.LogError("error cp id = " + towerPassReward.iCPID);
            return;
        }
        // The panel moves to the chosen checkpoint; an unknown ID is logged and no move happens.
        TowerMainPanel.PublicGoToCP(tower);        
    }
    void SUB_G_TOWER_RAIDS_FAIL(byte[] bData)
    {
        int iErrorCode = Converter.Bytes2Int(bData);
        ParsePassErrorCode((ENUM_TowerPassApplyFail)iErrorCode);
    }

    void SUB_G_TOWER_GET_TREASURE(byte[] bData)
    {
        
    }

    void SUB_G_TOWER_USE_TREASURE_SUC(byte[] bData)
    {
        CMD_G_TowerTreasureReward treasureReward = Converter.Bytes2Struct<CMD_G_TowerTreasureReward>(bData);
        // DelTreasure returns how many treasures remain. The cost and then the reward are applied,
        // and the use panel closes when nothing is left, since 0 or less means empty.
        var leftTeasureNum = TowerAreaData.DelTreasure(treasureReward.iCPID, treasureReward.iTreasureID);
        
        SetNomalReward(treasureReward.gCost);
        SetNomalReward(treasureReward.gReward);
        if (leftTeasureNum <= 0)
        {
            TowerUseTreasurePanel.Close();
        }
        TowerMainPanel.UpdateDis(TowerAreaData.GetCheckpointByID(treasureReward.iCPID));
    }
    void SUB_G_TOWER_USE_TREASURE_FAIL(byte[] bData)
    {
        int iErrorCode = Converter.Bytes2Int(bData);
        // Uses ParsePassErrorCode, as do the pass, raid, slot-award and abandon failures, so all
        // of them share one set of messages.
        ParsePassErrorCode((ENUM_TowerPassApplyFail)iErrorCode);
    }

    void SUB_G_TOWER_SLOTAWARD_UPDATE(byte[] bData)
    {
        // The award is stored before the checkpoint lookup, so it is kept even if the checkpoint
        // ID is unknown.
        CMD_G_TowerSlotAward slotAward = Converter.Bytes2Struct<CMD_G_TowerSlotAward>(bData);
        TowerAreaData.SetSlotAward(slotAward);
        TowerCheckpointData cp = TowerAreaData.GetCheckpointByID(slotAward.iFloor);
        if (cp == null)
        {
            Debug.LogError("error id = " + slotAward.iFloor);
            return;
        }
        // If the awarded slot is no longer the player's, the slot is marked lost before the
        // redraw.
        if (!cp.IsMySlot(slotAward.iSlot))
        {
            TowerAreaData.LoseSlot();
        }
        TowerMainPanel.UpdateDis(cp);
        
    }

    private void SUB_G_TOWER_MSG_INFO(byte[] bData)
    {
        // Each message is stored and its type queued. ShowMsg is not called here, so the queued
        // types wait until a later ShowMsg call.
        CMD_G_TowerMSG[] towerMSG = Converter.Bytes2Structs<CMD_G_TowerMSG>(bData);
        foreach(var item in towerMSG)
        {
            TowerAreaData.SetTowerMSG(item);
            AddMsgType((ENUM_TowerMsgType)item.iType);
        }
    }

    void SUB_G_TOWER_SLOTAWARD_SUC(byte[] bData)
    {
        // The stored award is read before ClearSlotAward. ShowReward therefore gets the award as
        // it was before clearing, so this order must stay.
        CMD_G_TowerSlotAward slotAward = TowerAreaData.GetSlotAward();
        CMD_G_TowerSlotReward towerSlotReward = Converter.Bytes2Struct<CMD_G_TowerSlotReward>(bData);
        TowerAreaData.ClearSlotAward();
        SetNomalReward(towerSlotReward.gReward);
        TowerMainPanel.UpdateDis();
        TowerMainPanel.ShowReward(slotAward);
    }

    //领取失败 有可能是背包满
    void SUB_G_TOWER_SLOTAWARD_FAIL(byte[] bData)
    {
        int iErrorCode = Converter.Bytes2Int(bData);
        ParsePassErrorCode((ENUM_TowerPassApplyFail)iErrorCode);
    }

    void SUB_G_TOWER_LOOK_FIGHT_NO(byte[] bData)
    {

    }

    void SUB_G_TOWER_FIGHT_INFO(byte[] bData)
    {
        // Each fight example in the array goes into TowerAreaData through SetFightInfo.
        // SUB_G_TOWER_FIGHT_ADD does the same for a single struct.
        CMD_G_TowerFightExample[] towerFight = Converter.Bytes2Structs<CMD_G_TowerFightExample>(bData);
        foreach(var item in towerFight)
        {
            TowerAreaData.SetFightInfo(item);
        }
    }

    void SUB_G_ELEMENT_TOWER_EVENT_INFO(byte[] bData)
    {
        // Each event is added as a fight record. SUB_G_ELEMENT_TOWER_EVENT_ADD reuses this handler
        // for new events.
        CMD_G_ElementEvent[] elementEvent = Converter.Bytes2Structs<CMD_G_ElementEvent>(bData);
        foreach(var item in elementEvent)
        {
            TowerAreaData.AddFightRecode(item);
        }
    }

    private void SUB_G_ELEMENT_TOWER_HELP_INFO(byte[] bData)
    {
        // The payload is a bare array of uint friend IDs. Each ID is added to the helped set.
        uint[] towerHelpInfo = Converter.Bytes2Structs<uint>(bData);
        foreach (var item in towerHelpInfo)
        {
            TowerAreaData.AddHelpedFriend(item);
        }
    }

    void SUB_G_TOWER_FIGHT_ADD(byte[] bData)
    {
        CMD_G_TowerFightExample example = Converter.Bytes2Struct<CMD_G_TowerFightExample>(bData);
        TowerAreaData.SetFightInfo(example);
    }

    void SUB_G_TOWER_TREASURE_ABANDON_FAIL(byte[] bData)
    {
        int iErrorCode = Converter.Bytes2Int(bData);
        ParsePassErrorCode((ENUM_TowerPassApplyFail)iErrorCode);
    }

    void SUB_G_TOWER_TREASURE_ABANDON_SUC(byte[] bData)
    {
        // The payload is only the checkpoint ID, so DelTreasure is called with 0 as the treasure
        // ID.
        int cpID = Converter.Bytes2Int(bData);
        TowerAreaData.DelTreasure(cpID, 0);
        TowerMainPanel.UpdateDis(null);
    }

    void SUB_G_TOWER_DATA_REFRESH(byte[] bData)
    {
        // The payload is not read; the local tower data is refreshed and the panel redrawn with a
        // null checkpoint.
        TowerAreaData.FreshTowerData();
        TowerMainPanel.UpdateDis(null);
    }

    void SUB_G_TOWER_FRIEND_OCCUPY_SLOT(byte[] bData)
    {
        CMD_G_TowerFriendOccupySlot cmd = Converter.Bytes2Struct<CMD_G_TowerFriendOccupySlot>(bData);
        Debug.LogError(cmd.iCPID + ":" + cmd.iSlotID );
        // The prompt is built from the friend's trimmed nickname and, once the checkpoint lookup
        // succeeds, the checkpoint's localized name. If the lookup fails, no box is shown.
        string message = UILabelEx.Format("好友协助&您的好友[0F6F04]{0}[-]已成功占领", Converter.RealTrim(cmd.cNickName));
        G_TowerCheckPoint g_checkpoint = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(cmd.iCPID, ref g_checkpoint) == 0)
        {
            Debug.LogError("error cpid = " + cmd.iCPID);
            return;
        }
        message += UILabelEx.Format("{0},是否对其进行协助？", UILabelEx.Get(Converter.RealTrim(g_checkpoint.cName)));
        // The confirm box gets this gameObject, the method name GoToHelpFriend as a string and cmd
        // as the parameter. GoToHelpFriend casts that parameter back to
        // CMD_G_TowerFriendOccupySlot, so the two must match.
        MessageBox.Show(MessageBox.MB.CONFIRM, message, gameObject, "GoToHelpFriend", cmd);
    }

    void GoToHelpFriend(object param)
    {
        // The checkpoint ID and slot ID go into the first two of four parameter slots of a
        // G_TaskSystem, which is passed to GuideConfig.GuideTowerBless with false.
        CMD_G_TowerFriendOccupySlot cmd = (CMD_G_TowerFriendOccupySlot)param;
        G_TaskSystem g_target = new G_TaskSystem();
        g_target.iParameter = new int[4];
        g_target.iParameter[0] = cmd.iCPID;
        g_target.iParameter[1] = cmd.iSlotID;
        GuideConfig.GuideTowerBless(g_target,false);
    }
    #endregion

    #region method

    void ParsePassErrorCode(ENUM_TowerPassApplyFail applyFail)
    {
        // Every message starts with a localized prefix and opens a red colour tag. Some entries
        // close the tag with [-] and some do not.
        string message = UILabelEx.Get("网络请求失败：") + " [ff0000]";
        switch(applyFail)
        {
            case ENUM_TowerPassApplyFail.ETPF_INI_DATA_ERROR:
                {
                    message += UILabelEx.Get("配置数据错误[-]");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_PRE_NO_PASS:
                {
                    message += UILabelEx.Get("前提关卡未通过[-]");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_NO_GRADE:
                {
                    message += UILabelEx.Get("等级不够[-]");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_BEGIN_HAS_PASS:
                {
                    message += UILabelEx.Get("已通过[-]");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_NO_SLOTAWARD:
                {
                    message += UILabelEx.Get("占领点奖励不存在[-]");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_CPID_INVALID:
                {
                    message += UILabelEx.Get("关卡ID无效");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_TREASURE_INVALID:
                {
                    message += UILabelEx.Get("宝箱无效");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_USETYPE_INVALID:
                {
                    message += UILabelEx.Get("宝箱使用方式无效");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_CREC_RES_FAIL:
                {
                    message += UILabelEx.Get("打开宝箱资源不足");
                    break;
                }
            case ENUM_TowerPassApplyFail.ETPF_HAVE_TREASURE:
                {
                    message += UILabelEx.Get("存在未处理的宝箱");
                    break;
                }
            // A lost pass returns before the toast, so it is the one code that shows nothing.
            case ENUM_TowerPassApplyFail.ETPF_PASS_LOSE:
                { 
                    return;
                }
            case ENUM_TowerPassApplyFail.ETPF_BAG_FULL:
                {
                    message += UILabelEx.Get("背包已满！");
                    break;
                }
            default:
                {
                    // An unknown code appends the enum value itself to the message and logs an
                    // error; the toast is still shown.
                    message += applyFail;
                    Debug.LogError("unkown error !");
                    break;
                }
        }
        Toast.Show(message, null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// All four type and number pairs are applied with SetDataByType to one copy of the master
    /// data, which is then written back once with SetMasterInfo.
    /// </summary>
    public static void SetNomalReward(CMD_G_NormalReward nomalReward)
    {
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        TownMain.SetDataByType(nomalReward.iResType0, nomalReward.iResNum0,ref masterData);
        TownMain.SetDataByType(nomalReward.iResType1, nomalReward.iResNum1,ref masterData);
        TownMain.SetDataByType(nomalReward.iResType2, nomalReward.iResNum2,ref masterData);
        TownMain.SetDataByType(nomalReward.iResType3, nomalReward.iResNum3,ref masterData);
        TownMain.SetMasterInfo(masterData);
    }

    /// <summary>
    /// For each type field that is not 0, the result gets the reward number minus the current value
    /// of that type in md. A type of 0 skips its pair.
    /// </summary>
    static void SetFightReward(ref CMD_G_FightingReward fr, ref CMD_G_NormalReward nr, ref CMD_G_MasterData md)
    {
        int result = 0;
        if (nr.iResType0 != 0)
        {
            result = nr.iResNum0 - TownMain.GetDataByType(ref md, nr.iResType0);
            SetFightReward(ref fr, nr.iResType0, result);
        }
        if (nr.iResType1 != 0)
        {
            result = nr.iResNum1 - TownMain.GetDataByType(ref md, nr.iResType1);
            SetFightReward(ref fr, nr.iResType1, result);
        }
        if (nr.iResType2 != 0)
        {
            result = nr.iResNum2 - TownMain.GetDataByType(ref md, nr.iResType2);
            SetFightReward(ref fr, nr.iResType2, result);
        }
        if (nr.iResType3 != 0)
        {
            result = nr.iResNum3 - TownMain.GetDataByType(ref md, nr.iResType3);
            SetFightReward(ref fr, nr.iResType3, result);
        }
    }

    /// <summary>
    /// Maps a master data type to the matching field of the fight result. EMDI_INVALID is ignored,
    /// and any other type is logged.
    /// </summary>
    static void SetFightReward(ref CMD_G_FightingReward fr, int iType, int iNum)
    {
        switch(iType)
        {
            case (int)ENUM_Master_DataType.EMDI_GOLD:
                {
                    fr.iGold = iNum;
                    break;
                }
            case (int)ENUM_Master_DataType.EMDI_DIAMOND:
                {
                    fr.iDiamond= iNum;
                    break;
                }
            case (int)ENUM_Master_DataType.EMDI_POTENTIAL:
                {
                    fr.iPotential= iNum;
                    break;
                }
            case (int)ENUM_Master_DataType.EMDI_EXPERIENCE:
                {
                    fr.iExperience = iNum;
                    break;
                }
            case (int)ENUM_Master_DataType.EMDI_INVALID:
                {
                    break;
                }
            default:
                {
                    Debug.LogError("error type = " + iNum);
                    break;
                }
        }
    }

    public static void PrepareBatter(int iCPID)
    {
        // The result data is reset to an empty reward first, so a battle started from here has no
        // earlier reward in it.
        BattleMain.SetResultData(new CMD_G_FightingReward());
        G_TowerCheckPoint g_checkpoint = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref g_checkpoint) == 0)
        {
            Debug.LogError("error id  = " + iCPID);
        }
        // The area ID comes from the checkpoint lookup, and true is always passed as the second
        // argument. A failed lookup is only logged.
        BattleMain.SetTowerParam(g_checkpoint.iAreaID, true);
        if (BattleMain.IsBattleDataFull())
        {
            DuplicateMessage.LoadBattle();
        }
        else
        {
            // If the battle data is not full, the status set by callers is put back to town and
            // Toast.Dequeue is called.
            MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
            Toast.Dequeue();
        }
    }

    public static void ShowMsg()
    {
        // Runs only when the component exists and CityMain.InMainScence is true. Otherwise the
        // queue is kept for a later call.
        if(m_hInstance != null && CityMain.InMainScence())
        {
            // Each queued type indexes TowerDefineEx.m_towerMsg and runs that entry's fun, in the
            // order the types were added. The queue is then emptied.
            foreach(var item in m_hInstance.m_iMsgType)
            {
                TowerDefineEx.m_towerMsg[item].fun();
            }
            m_hInstance.m_iMsgType.Clear();
        }
    }

    public static void AddMsgType(ENUM_TowerMsgType eMsgType)
    {
        int iMsgType = (int)eMsgType;
        if(m_hInstance != null)
        {
            // Skips the invalid type and any type already queued, so each type is shown at most
            // once per ShowMsg call.
            if(iMsgType != (int)ENUM_TowerMsgType.ETMESSAGE_INVALID && !m_hInstance.m_iMsgType.Contains(iMsgType))
            {
                m_hInstance.m_iMsgType.Add(iMsgType);
            }
            // TOWER also sets the panel's new-record flag. Without a live component, neither the
            // queue nor the flag changes.
            if(eMsgType == ENUM_TowerMsgType.TOWER)
            {
                TowerMainPanel.m_bHasNewRecode = true;
            } 
        }
    }

    public static TowerNetMsg Instance
    {
        get { return m_hInstance; }
    }
    /// <summary>
    /// Ordered list of pending message types, with no duplicates or invalid entries. Only
    /// AddMsgType adds to it and only ShowMsg empties it.
    /// </summary>
    private List<int> m_iMsgType = new List<int>();
    #endregion
}
