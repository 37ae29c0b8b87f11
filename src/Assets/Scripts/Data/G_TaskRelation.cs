/*
 * Packed 68-byte row pairing a task id with a raw 64-byte name.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_TaskRelation
{
    public int iTaskID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] cTaskName;
}
