/*
 * Packed raid progress record with a long at offset 8; the whole struct spans 28 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_RaidsRecord
{
    public int iAllTime;
    public int iCurrentTime;
    public long lTime;
    public int iWorldID;
    public int iSceneID;
    public int iDifficulty;
}
