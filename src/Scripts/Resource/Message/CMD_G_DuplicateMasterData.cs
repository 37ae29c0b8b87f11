/*
 * Packed record of seven int resource values, four bytes each and 28 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_DuplicateMasterData
{
    public int iExperience;
    public int iGold;
    public int iDiamond;
    public int iPotential;
    public int iSkillPoint;
    public int iStamina;
    public int iFood;
}
