/*
 * Packed 36-byte user record: a uint ID plus a 32-char ANSI nickname buffer holding at most 31
 * characters.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct ElemTowerUserInfo
{
    public uint dwUser;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
}
