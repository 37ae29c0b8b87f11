/*
 * Packed 32 bytes: four iResType/iResNum int pairs numbered 0 to 3, kept as separate fields rather
 * than an array.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_NormalReward
{
    public int iResType0;
    public int iResNum0;
    public int iResType1;
    public int iResNum1;
    public int iResType2;
    public int iResNum2;
    public int iResType3;
    public int iResNum3;
}
