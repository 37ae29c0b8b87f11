/// <summary>
/// Master data kinds numbered 0 to 4, with 0 as the invalid value.
/// </summary>
public enum ENUM_Master_DataType
{
    EMDI_INVALID,
    EMDI_GOLD,
    EMDI_DIAMOND,
    EMDI_POTENTIAL,
    EMDI_EXPERIENCE
}
