/*
 * Packed bless table row read through ScriptInfo.Find. It holds the ID, name, description, picture
 * bytes and attribute values, then the clan-grade gate, the grade cap and ten per-clan-grade
 * limits.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_FightTeamBless
{
    public int iBlessID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string cDescribe;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cPicName;
    public uint iAdditionType;
    public float fAttrVal;
    public int iAttrID;
    public uint iAdditionObj;
    /// <summary>
    /// GetBlessUpperGradeByFTGrade returns 0 below this clan grade, and its result never exceeds
    /// iMaxGrade.
    /// </summary>
    public int iTeamGrade;
    public int iMaxGrade;
    // highest science grade allowed at clan grade 1, 2, ...
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public int[] iUpperGrade;
}
