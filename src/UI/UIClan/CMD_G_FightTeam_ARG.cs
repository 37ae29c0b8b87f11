/*
 * Packed message of user ID, team ID and a 32-char team-name buffer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeam_ARG
{
    public uint dwUserID;
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
}
