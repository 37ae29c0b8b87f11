/// <summary>
/// Holds the master's current status, town or battle, as static state.
/// </summary>
public class MasterData
{
    public enum MasterStatus
    {
        STAT_TOWN,
        STAT_BATTLE,
    }

    public static MasterStatus Status;
}
