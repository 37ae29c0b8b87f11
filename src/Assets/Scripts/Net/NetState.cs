/// <summary>
/// Socket states; GameSocket sets them as it connects, fails and closes.
/// </summary>
public enum NetState
{
    NSInit,
    NSConnected,
    NSClosed,
    NSFailed,
}
