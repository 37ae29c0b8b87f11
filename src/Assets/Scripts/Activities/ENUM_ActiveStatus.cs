/// <summary>
/// Status codes 0, 1 and 2; ACTIVE_UNCOMPLETE is the zero default.
/// </summary>
public enum ENUM_ActiveStatus
{
    ACTIVE_UNCOMPLETE = 0,
    ACTIVE_COMPLETED = 1,
    ACTIVE_RECEVED = 2,
}
