/*
 * Static dungeon state: a fighting purchase count, the current raid tracker, per-world reward
 * values and scene records. SetSceneInfo stores records in DuplicateScenario's per-scene table and
 * adds rows as needed.
 */
using System.Collections.Generic;

public static class DuplicateData
{
    public static int mBuyFightingNum = 0;
    public static DuplicateTrusteeship mTrusteeship = null;

    private static Dictionary<int, int> m_RewardMap = new Dictionary<int, int>();

    public static void SetRewardInfo(int worldID, int reward)
    {
        m_RewardMap[worldID] = reward;
    }

    public static int GetRewardInfo(int worldID)
    {
        int reward = 0;
        // Unknown worlds yield 0, because TryGetValue leaves the out value at its default.
        m_RewardMap.TryGetValue(worldID, out reward);
        return reward;
    }

    /// <summary>
    /// 场景记录 - 当前世界的记录写入 DuplicateScenario.mSceneInfoEx[场景][难度]
    /// </summary>
    public static void SetSceneInfo(SceneInfo info)
    {
        // Only records for the world after entryWorldSceneID, with a scene ID of at least 1 and
        // difficulty 0 or 1, are kept; all others are ignored.
        if (info.iWorldID != DuplicateWorldMap.entryWorldSceneID + 1 || info.iSceneID < 1
            || info.iDifficulty < 0 || info.iDifficulty > 1)
        {
            return;
        }
        List<SceneInfoEx[]> list = DuplicateScenario.mSceneInfoEx;
        // Two-entry rows are appended until the scene fits. For example, scene 3 on an empty list
        // adds three rows and writes row index 2.
        while (list.Count < info.iSceneID)
        {
            list.Add(new SceneInfoEx[2]);
        }
        list[info.iSceneID - 1][info.iDifficulty].sceneInfo = info;
    }
}
