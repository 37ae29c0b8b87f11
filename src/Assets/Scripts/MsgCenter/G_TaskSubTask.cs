/*
 * Packed 36-byte record: an ID, then a fixed 32-byte cTaskName buffer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_TaskSubTask
{
    public int iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cTaskName;
}
