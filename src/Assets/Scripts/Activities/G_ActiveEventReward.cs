/*
 * Packed 60-byte reward row of fifteen ints: the ID, six amounts (gold, food, XP, talent,
 * prestige, stamina), then four item ID and count pairs.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ActiveEventReward
{
    public int iID;
    public int iGold;
    public int iFood;
    public int iXP;
    public int iTalent;
    public int iPrestige;
    public int iStamina;
    public int iPropID1;
    public int iPropNum1;
    public int iPropID2;
    public int iPropNum2;
    public int iPropID3;
    public int iPropNum3;
    public int iPropID4;
    public int iPropNum4;
}
