/*
 * Packed 148 bytes: five int amounts, then iGoods and iGoodsCount, each a fixed 16-int array.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightingReward
{
    public int iGold;
    public int iDiamond;
    public int iPotential;
    public int iExperience;
    public int iStarCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGoods;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public int[] iGoodsCount;
}
