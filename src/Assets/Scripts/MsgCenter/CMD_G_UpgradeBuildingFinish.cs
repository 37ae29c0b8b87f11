/*
 * Packed eight-byte record: iBID, then iGrade.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_UpgradeBuildingFinish
{
    public int iBID;
    public int iGrade;
}
