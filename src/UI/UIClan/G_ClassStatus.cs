/*
 * Packed class record: an int ID followed by a raw 32-byte name array.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ClassStatus
{
    public int iClassID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] strName;
}
