// Stands in for the validate server: every lord creation succeeds and names the game server its owner set.
public class ValidateStandIn : StandInServer
{
    public string GameIP = "127.0.0.1";
    public int GamePort;

    public ValidateStandIn()
    {
        Answer = OnPacket;
    }

    void OnPacket(Packet p)
    {
        if (p.SubID != (uint)CMD_GAME.SUB_V_CREATE_LORD)
            return;
        CMD_V_CreateLord lord = Converter.Bytes2Struct<CMD_V_CreateLord>(p.Data);
        CMD_V_CreateLordSuc answer = new CMD_V_CreateLordSuc();
        answer.dwGameID = lord.iUserID;
        answer.cNickName = lord.cNickName;
        answer.iOccupation = lord.iOccupation;
        answer.cGameIP = GameIP;
        answer.iGamePort = GamePort;
        // Unity's persistentDataPath has no setter; setting it here also drops the PlayerPrefs
        // read so far.
        p.Reply((uint)CMD_GAME.MAIN_V_VALIDATE, (uint)CMD_GAME.SUB_V_CREATE_LORD_SUC, Converter.Struct2Bytes(answer));
    }
}
