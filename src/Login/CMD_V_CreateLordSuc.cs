/*
 * Packed create-lord reply with the game ID, nickname and occupation, plus the game server's
 * address and port to connect to next.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_V_CreateLordSuc
{
    public uint dwGameID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    public int iOccupation;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string cGameIP;
    public int iGamePort;
}
