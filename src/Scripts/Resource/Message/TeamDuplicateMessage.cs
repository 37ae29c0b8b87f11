/// <summary>
/// Holds one static flag shared by all code, false at start.
/// </summary>
public class TeamDuplicateMessage
{
    public static bool mIsBattle = false;
}
