/// <summary>
/// Builds a claim request from the player's game ID and the event ID, converts the struct to bytes,
/// and sends it as the active-event reward sub-message.
/// </summary>
public static class ActivitiesNetMsg
{
    public static void SendActiveRequest(int id)
    {
        CMD_G_ActiveRequest msgData = new CMD_G_ActiveRequest();
        msgData.dwUserID = PlayerInfo.m_dwGameID;
        msgData.iID = id;
        byte[] data = Converter.Struct2Bytes(msgData);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_EVENT_REWARD);
    }
}
