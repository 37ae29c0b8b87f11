/*
 * Packed 168-byte skill row: id and icon, then a raw 32-byte name field and a raw 128-byte
 * description field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_SkillMain
{
    public int iSkillID;
    public int iIcon;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] szName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] szDesc;
}
