/*
 * Packed eight-byte record: grade as the first field, the lookup key, then iMaxExp.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_MasterExperience
{
    public int iGrade;
    public int iMaxExp;
}
