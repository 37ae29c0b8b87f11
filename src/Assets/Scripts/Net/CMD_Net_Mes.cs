/// <summary>
/// One packet: main and sub ids, declared payload size and the payload bytes.
/// </summary>
public class CMD_Net_Mes
{
    public uint dwMainID;
    public uint dwSubID;
    public uint dwDataSize;
    public byte[] byteData;
}
