/// <summary>
/// Hero attribute enum holding a single member, valued 21.
/// </summary>
public enum EHeroAttr
{
    EHA_ORE_SPEEDADD = 21,
}
