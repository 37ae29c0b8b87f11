/*
 * Packed 60-byte fight team record: id, a fixed 32-byte ANSI name, the boss id, exactly four elite
 * ids and the grade.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeamBase
{
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    public uint dwBossUID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public uint[] dwElite;
    public int iGrade;
}
