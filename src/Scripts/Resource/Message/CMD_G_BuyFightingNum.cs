/*
 * Packed fighting-count purchase record keyed by user, world, scene and difficulty.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_BuyFightingNum
{
    public uint dwUserID;
    public int iWorldID;
    public int iSceneID;
    public int iDifficulty;
}
