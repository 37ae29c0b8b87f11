/*
 * A single ANSI string marshalled into a fixed 256-byte, null-terminated space.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_GMMessage
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string cGMMes;
}
