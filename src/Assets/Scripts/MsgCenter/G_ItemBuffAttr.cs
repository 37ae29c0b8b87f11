/*
 * Packed eight-byte pair: iAID, then a float value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ItemBuffAttr
{
    public int iAID;
    public float fValue;
}
