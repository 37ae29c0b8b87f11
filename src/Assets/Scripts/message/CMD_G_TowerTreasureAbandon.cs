/*
 * Packed twelve-byte message of user, checkpoint and treasure ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerTreasureAbandon
{
    public uint dwUserID;
    public int iCPID;
    public int iTreasureID;
}
