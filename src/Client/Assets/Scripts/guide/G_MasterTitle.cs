/*
 * Packed title definition filled from script data. It holds an ID and type, then three fixed byte
 * text buffers of 32, 128 and 128 bytes, then integer and float stat bonuses. Field order and
 * sizes fix the byte layout, so changing either shifts every later field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_MasterTitle
{
    public int iID;
    public int iType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] cDescript;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] cGetWay;
    public int iStrength;
    public int iIntellect;
    public int iSpirit;
    public int iAgility;
    public int iAttack;
    public int iDefence;
    public int iHealth;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
    public float fHealthPercent;
}
