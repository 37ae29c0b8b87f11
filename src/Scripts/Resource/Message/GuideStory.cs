/// <summary>
/// 副本剧情引导 - 剧情数据未发布，战斗前直接加载战斗
/// </summary>
public static class GuideStory
{
    /// <summary>
    /// Ignores both IDs: it marks the master as in battle, then loads the battle at once.
    /// </summary>
    public static void StartBattle(int worldID, int sceneID)
    {
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        DuplicateMessage.LoadBattle();
    }

    public static void FinishBattle(int worldID, int sceneID, int lastResult)
    {
    }
}
