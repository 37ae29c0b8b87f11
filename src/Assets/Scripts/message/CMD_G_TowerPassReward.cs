/*
 * Packed reward record with a nested CMD_G_NormalReward, a score and two parallel item arrays,
 * each marshalled as exactly four ints.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerPassReward
{
    public int iCPID;
    public int iTreasure;
    public CMD_G_NormalReward gReward;
    public int iScore;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iItemID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iItemNum;
}
