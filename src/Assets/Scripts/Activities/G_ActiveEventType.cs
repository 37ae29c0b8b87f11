/*
 * Packed event-type row whose name is a 32-byte array marshalled by value, making 40 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ActiveEventType
{
    public int iID;
    public int iSortID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
}
