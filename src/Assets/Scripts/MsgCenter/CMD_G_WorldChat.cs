/// <summary>
/// Plain managed sender ID, nickname and chat text, with no fixed layout.
/// </summary>
public struct CMD_G_WorldChat
{
    public uint dwUserID;
    public string cUserNickName;
    public string cChat;
}
