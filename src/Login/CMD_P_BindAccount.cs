/*
 * Packed bind request. Each string is a 33-char ANSI buffer, so a 32-character MD5 hex string fits
 * with its terminator.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_P_BindAccount
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cFastAccount;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cAccount;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cPassword;
}
