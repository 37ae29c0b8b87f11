/*
 * Packed clan summary of ID, 32-char name buffer, member count and iTop; ClanTip displays these
 * fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeamInfo
{
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    public int iCount;
    public int iTop;
}
