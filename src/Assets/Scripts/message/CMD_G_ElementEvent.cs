/*
 * Packed 48 bytes: a 64-bit fighting ID, iFoor, an event type, then a 32-byte ANSI name.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementEvent
{
    public long iFightingID;
    public int iFoor;
    public int iEventType;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cOName;
}
