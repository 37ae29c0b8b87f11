/*
 * Packed message body pairing a skill ID with its skill bar.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_PetSkillEquipReturn
{
    public int iSkillID;
    public int iSkillBar;
}
