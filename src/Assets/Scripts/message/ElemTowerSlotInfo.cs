/*
 * Packed slot record of a nested user-info struct followed by an int help count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ElemTowerSlotInfo
{
    public ElemTowerUserInfo userInfo;
    public int iHelpNum;
}
