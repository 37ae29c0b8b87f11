/*
 * Packed 16-byte request: user, tower ID, and the low and high floor bounds.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementTowerInfoApply
{
    public uint dwUserID;
    public int iTowerID;
    public int iFloorLow;
    public int iFloorHigh;
}
