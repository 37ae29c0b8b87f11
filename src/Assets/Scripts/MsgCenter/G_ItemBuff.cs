/*
 * Packed 36 bytes: an ID, then four inline G_ItemBuffAttr entries.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ItemBuff
{
    public int iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public G_ItemBuffAttr[] Attr;
}
