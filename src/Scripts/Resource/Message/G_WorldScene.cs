/*
 * Packed marshaling record of two ints, then a fixed 32-byte name: 40 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_WorldScene
{
    public int iWorldSceneID;
    public int iEnterGroup;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
}
