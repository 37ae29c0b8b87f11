/*
 * Packed eight-byte pair of army ID and grade; CMD_G_UpdataArmyInfo embeds it.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ArmyInfo
{
    public int iArmyID;
    public int iArmyGrade;
}
