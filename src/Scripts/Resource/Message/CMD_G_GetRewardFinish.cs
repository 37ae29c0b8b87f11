/*
 * Packed reward-finish record of five ints, 20 bytes, holding the reward and the amounts gained.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_GetRewardFinish
{
    public int iReward;
    public int iExperience;
    public int iGold;
    public int iPotential;
    public int iDiamond;
}
