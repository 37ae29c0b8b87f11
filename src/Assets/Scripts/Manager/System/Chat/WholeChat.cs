/// <summary>
/// One chat entry: text, sender name and id, channel, and a target name and id.
/// </summary>
public class WholeChat
{
    public string chatTxt;
    public string userName;
    public uint userID;
    public ChatChannelType type;
    public string aimName;
    public uint aimID;
}
