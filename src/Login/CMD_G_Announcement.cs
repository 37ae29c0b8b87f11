/*
 * Announcement text marshalled as a fixed 1024-character ANSI buffer with default packing.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct CMD_G_Announcement
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
    public string cContent;
}
