/*
 * Packed 68-byte record for one fight team member: user and team ids, a fixed 32-byte ANSI
 * nickname, then seven ints in the order declared.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeamMember
{
    public uint dwUserID;
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    public int iOccupation;
    public int iGrade;
    public int iRank;
    public int iFightingPower;
    public int iContributeGross;
    public int iStatus;
    public int iLastExitTime;
}
