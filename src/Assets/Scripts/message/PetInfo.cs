/*
 * Packed pet record whose skill array marshals as a fixed block of six ints.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct PetInfo
{
    public int iPetID;
    public int iChangeID;
    public int iGrade;
    public int iExp;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public int[] iSkillID;
}
