/*
 * Packed record of an ID and eight goods IDs, 36 bytes marshaled.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_GoodsGroup
{
    public int iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public int[] iGoodsID;
}
