/// <summary>
/// Shared singleton that serializes a member argument and sends it as a clan invite message.
/// </summary>
public class ClanEventSender
{
    public static ClanEventSender Sender = new ClanEventSender();

    public void SendInvitation(CMD_G_FightTeamMember_ARG arg)
    {
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_INVITE);
    }
}
