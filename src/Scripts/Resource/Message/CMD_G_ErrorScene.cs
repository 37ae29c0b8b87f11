/*
 * Packed record of one byte then two ints, nine bytes with Pack = 1.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ErrorScene
{
    public byte cbErrorScene;
    public int iDiamod;
    public int iTaskID;
}
