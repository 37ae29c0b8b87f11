/// <summary>
/// 世界奖励界面
/// </summary>
public class Reward
{
    public static bool isUpdate = false;
}
