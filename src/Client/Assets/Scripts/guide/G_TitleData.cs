/*
 * Packed title state record; bIsUse is marshalled as a single byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_TitleData
{
    public int iTitleID;
    [MarshalAs(UnmanagedType.U1)]
    public bool bIsUse;
}
