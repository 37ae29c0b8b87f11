/*
 * Packed 36-byte row: an army id followed by a raw 32-byte name field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_Army
{
    public int iArmyID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cArmyName;
}
