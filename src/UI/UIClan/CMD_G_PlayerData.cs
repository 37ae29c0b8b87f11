/*
 * Packed 52-byte player record: ID, a 32-char nickname buffer and four int stats.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_PlayerData
{
    public uint dwPlayerID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cF_NickName;
    public int iF_Occupation;
    public int iF_Grade;
    public int iF_FightingPower;
    public int iF_Status;
}
