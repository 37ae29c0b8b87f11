/// <summary>
/// Asks the server to view another user, sending the local player's ID together with the target
/// user ID.
/// </summary>
public static class WndMasterInfo
{
    public static void SendMessage(uint userId)
    {
        CMD_G_ViewUser cmd = new CMD_G_ViewUser();
        cmd.dwUserID = PlayerInfo.m_dwGameID;
        cmd.dwDstUserID = userId;
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(cmd), CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
    }
}
