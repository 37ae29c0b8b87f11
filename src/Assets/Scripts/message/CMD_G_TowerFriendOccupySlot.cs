/*
 * Packed record of checkpoint, slot and a fixed 32-char ANSI nickname buffer, at most 31
 * characters.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_TowerFriendOccupySlot
{
    public int iCPID;
    public int iSlotID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
}
