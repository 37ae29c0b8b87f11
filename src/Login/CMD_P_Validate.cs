/*
 * Packed login-success reply holding a user ID and a 33-char validate key.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_P_Validate
{
    public uint iUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cValidateKey;
}
