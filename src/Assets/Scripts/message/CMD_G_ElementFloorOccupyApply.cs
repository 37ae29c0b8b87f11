/*
 * Packed 20-byte request: user ID, tower, iFoor, slot ID and type.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementFloorOccupyApply
{
    public uint dwUserID;
    public int iTower;
    public int iFoor;
    public int iSlotID;
    public int iType;
}
