/*
 * Packed record of exactly four int parameters, marshalled as a fixed array.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_TaskSystem
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] iParameter;
}
