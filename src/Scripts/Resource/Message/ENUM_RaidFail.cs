/// <summary>
/// Six raid failure values, numbered implicitly zero to five in declared order.
/// </summary>
public enum ENUM_RaidFail
{
    RAID_BAG,
    RAID_DATA,
    RAID_STAMINA,
    RAID_STOP,
    RAID_STATUS,
    RAID_TIME,
}
