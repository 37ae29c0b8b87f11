/*
 * A type, ID and count triple; PropItem treats type 1 as a resource.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_NomalValue
{
    public int iType;
    public int iID;
    public int iCount;
}
