/*
 * Packed 20-byte monster row: id, base hp, attack and defense, and a float speed.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_MonsterBaseInfo
{
    public int iID;
    public int iBaseHP;
    public int iBaseAttack;
    public int iBaseDefense;
    public float fSpeed;
}
