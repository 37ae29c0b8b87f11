/*
 * Packed 100-byte tower checkpoint record. TowerSlotItem treats an iSlot entry of -1 as no slot, a
 * nonzero iBoss marks a boss, and iGoodsGroup feeds the drop display.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_TowerCheckPoint
{
    public int iCPID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;
    public int iAreaID;
    public int iFloor;
    public int iBoss;
    public int iPersonReward;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public int[] iSlot;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iGoodsGroup;
}
