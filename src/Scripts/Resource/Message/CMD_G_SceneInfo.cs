/*
 * Packed header of a compress flag byte and three size counts, 13 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_SceneInfo
{
    public byte bCompress;
    public int iBuyFightingSize;
    public int iRewardSize;
    public int iSceneSize;
}
