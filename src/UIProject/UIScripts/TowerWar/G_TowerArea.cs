/*
 * Packed tower area record; its start and end checkpoint IDs bound the pages built in TowerMethod.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_TowerArea
{
    public int iAreaID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cName;
    public int iGrade;
    public int iCPID;
    public int iStartCPID;
    public int iEndCPID;
}
