/*
 * Packed 12-byte table row: building id, iBT and master grade.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_Building
{
    public int iBuildingID;
    public int iBT;
    public int iMasterGrade;
}
