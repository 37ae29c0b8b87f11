/*
 * Packed create-lord request; the 32-char nickname buffer holds up to 31 characters plus its
 * terminator.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_V_CreateLord
{
    public uint iUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cValidateKey;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    public int iOccupation;
}
