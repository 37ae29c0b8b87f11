/*
 * Packed message of user, team and player IDs plus a 32-char nickname; ClanEventSender sends it as
 * an invite.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeamMember_ARG
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
}
