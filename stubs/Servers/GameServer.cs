// Stands in for the game server: records what the client sends and pushes what its owner (the player, a test) gives.
public class GameServer : StandInServer
{
    public void Send(CMD_GAME main, CMD_GAME sub, byte[] data)
    {
        Send((uint)main, (uint)sub, data);
    }

    public void Send<T>(CMD_GAME main, CMD_GAME sub, T msg) where T : struct
    {
        Send((uint)main, (uint)sub, Converter.Struct2Bytes(msg));
    }

    public Packet WaitFor(CMD_GAME main, CMD_GAME sub)
    {
        return WaitFor(p => p.MainID == (uint)main && p.SubID == (uint)sub);
    }
}
