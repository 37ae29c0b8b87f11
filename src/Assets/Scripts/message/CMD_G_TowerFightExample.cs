/*
 * Packed record of checkpoint, time and a 32-char ANSI nickname buffer; TowerAreaData.SetFightInfo
 * passes it to its checkpoint.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerFightExample
{
    public int iCPID;
    public int iTime;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
}
