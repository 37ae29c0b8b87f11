/*
 * Packed pair of science ID and its current grade, which ClanDlgBless reads.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct NumberScience
{
    public int iScienceID;
    public int iScienceGrade;
}
