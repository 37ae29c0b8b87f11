/*
 * Packed raid reward record of three ints and one long, 20 bytes with no padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_RaidsReward
{
    public int iCurrentTime;
    public long lTime;
    public int iGold;
    public int iExperience;
}
