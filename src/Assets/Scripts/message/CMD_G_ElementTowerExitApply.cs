/*
 * Packed eight-byte request: a user ID and a tower.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementTowerExitApply
{
    public uint dwUserID;
    public int iTower;
}
