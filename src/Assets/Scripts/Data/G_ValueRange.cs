/*
 * Packed 8-byte row holding an id and a float maximum.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ValueRange
{
    public int iID;
    public float fMaxVal;
}
