/*
 * Packed iFoor and slot, then an inline 32-byte CMD_G_NormalReward.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementFloorOccupySuc
{
    public int iFoor;
    public int iSlot;
    public CMD_G_NormalReward costRes;
}
