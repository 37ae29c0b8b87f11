/*
 * Packed iFoor, followed by exactly eight inline ElemTowerSlotInfo entries when marshalled.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementTowerInfo
{
    public int iFoor;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public ElemTowerSlotInfo[] slotInfo;
}
