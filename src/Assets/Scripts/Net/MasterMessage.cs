/*
 * Sends fight team requests. Each private SendXxx method marshals its argument struct with
 * Converter.Struct2Bytes and sends it under the fight team main id with its own sub id. Callers
 * reach these methods through Send by name, on the instance set in Awake.
 */
using System.Reflection;
using UnityEngine;

public class MasterMessage : GameMsgHandler
{
    public static MasterMessage Instance;

    void Awake()
    {
        Instance = this;
    }

    // reaches this handler's SendXxx(arg) by its name
    public static void Send(string funcName, object arg)
    {
        // Only non-public instance methods are looked up; a name with no match logs an error and
        // sends nothing.
        MethodInfo method = typeof(MasterMessage).GetMethod(funcName, BindingFlags.NonPublic | BindingFlags.Instance);
        if (method == null)
        {
            Debug.LogError("MasterMessage has no " + funcName);
            return;
        }
        // arg must be of the method's parameter type, or Invoke throws ArgumentException.
        method.Invoke(Instance, new object[] { arg });
    }

    void SendJoinClan(CMD_G_FightTeam_ARG arg)
    {
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_JOIN);
    }

    void SendClanEmploy(CMD_G_FightTeam_Employ arg)
    {
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_EMPLOY);
    }

    void SendClanDisagree(CMD_G_FightTeam_Disagree arg)
    {
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE);
    }

    void SendTransferClan(CMD_G_FightTeamMember_Transfer arg)
    {
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER);
    }

    void SendFireClanMember(CMD_G_FightTeamMember_Fire arg)
    {
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_FIRE);
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
    }
}
