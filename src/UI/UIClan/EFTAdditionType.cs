/// <summary>
/// Addition types numbered from 1, with no zero member.
/// </summary>
public enum EFTAdditionType
{
    EFTAT_SERVICEDEF = 1,
    EFTAT_SETVHP = 2,
}
