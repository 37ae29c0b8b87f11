/*
 * Packed twelve-byte request of user and a begin-to-end checkpoint range.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerRaidsApply
{
    public uint dwUserID;
    public int iBeginCPID;
    public int iEndCPID;
}
