/*
 * Packed iFoor and slot ID, followed inline by one ElemTowerSlotInfo.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementFloor
{
    public int iFoor;
    public int iSlotID;
    public ElemTowerSlotInfo slotInfo;
}
