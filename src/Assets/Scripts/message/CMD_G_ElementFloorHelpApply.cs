/*
 * Packed 20-byte request: user, tower, iFoor, friend ID and slot, in that order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementFloorHelpApply
{
    public uint dwUserID;
    public int iTower;
    public int iFoor;
    public uint dwFriendID;
    public int iSlot;
}
