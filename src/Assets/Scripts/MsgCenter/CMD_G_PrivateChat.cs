/// <summary>
/// Plain managed sender and target IDs, nicknames and chat text, with no fixed layout.
/// </summary>
public struct CMD_G_PrivateChat
{
    public uint dwUserID;
    public string cUserNickName;
    public uint dwAimID;
    public string cAimNickName;
    public string cChat;
}
