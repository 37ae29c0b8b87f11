/// <summary>
/// Five record kinds numbered 0 to 4, with no invalid zero member.
/// </summary>
public enum ENUM_TowerRecodeType
{
    I_OCCUPY_O_SUC,
    I_OCCUPY_O_FAIL,
    O_OCCUPY_I_SUC,
    O_OCCUPY_I_FAIL,
    I_OCCUPY_SUC
}
