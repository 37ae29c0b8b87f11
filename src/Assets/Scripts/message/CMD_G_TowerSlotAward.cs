/*
 * Floor and slot plus a nested reward; TowerAreaData keeps only the latest one.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerSlotAward
{
    public int iFloor;
    public int iSlot;
    public CMD_G_NormalReward gAward;
}
