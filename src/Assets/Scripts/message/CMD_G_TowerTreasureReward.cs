/*
 * Checkpoint and treasure IDs followed by two nested CMD_G_NormalReward blocks, cost first, then
 * reward.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerTreasureReward
{
    public int iCPID;
    public int iTreasureID;
    public CMD_G_NormalReward gCost;
    public CMD_G_NormalReward gReward;
}
