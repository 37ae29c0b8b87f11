/*
 * Packed 56-byte block: eight int stats followed by six float rates and percentages, whose order
 * fixes the wire layout.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_BattleStatusData
{
    public int iMaxHP;
    public int iMaxMP;
    public int iStrenth;
    public int iAgility;
    public int iIntellent;
    public int iSpirit;
    public int iAttack;
    public int iDefence;
    public float fHitRate;
    public float fDodgeRate;
    public float fCritRate;
    public float fResilient;
    public float fDmgIncPercent;
    public float fDmgDecPercent;
}
