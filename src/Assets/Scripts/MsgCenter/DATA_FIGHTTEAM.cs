/// <summary>
/// Holds one data type key, FIGHTTEAM_BASE, whose value is 2.
/// </summary>
public enum DATA_FIGHTTEAM
{
    FIGHTTEAM_BASE = 2,
}
