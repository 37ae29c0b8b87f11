/*
 * Packed reward record: an ID and four type/value int pairs, 36 bytes marshaled.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_AttributesReward
{
    public int iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iValue;
}
