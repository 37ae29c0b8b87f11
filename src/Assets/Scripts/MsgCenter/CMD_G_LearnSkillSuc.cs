/*
 * Packed eight-byte record: a skill ID, then the skill level.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_LearnSkillSuc
{
    public int iSkillID;
    public int iSkillLevel;
}
