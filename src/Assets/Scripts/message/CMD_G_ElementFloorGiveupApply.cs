/*
 * Packed 16-byte request: dwUID, tower, iFoor and slot, in that order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementFloorGiveupApply
{
    public uint dwUID;
    public int iTower;
    public int iFoor;
    public int iSlot;
}
