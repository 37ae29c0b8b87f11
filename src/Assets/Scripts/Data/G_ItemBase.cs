/*
 * Packed 44-byte item row: id, iTID and quality, followed by a raw 32-byte name.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ItemBase
{
    public int iID;
    public int iTID;
    public int iQuality;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
}
