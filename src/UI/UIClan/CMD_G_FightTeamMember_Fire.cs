/*
 * Packed twelve-byte message of user, team and target player IDs.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeamMember_Fire
{
    public uint dwUserID;
    public uint dwFTID;
    public uint dwPlayerID;
}
