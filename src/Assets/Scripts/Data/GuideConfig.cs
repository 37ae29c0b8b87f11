/// <summary>
/// Moves guide steps into other screens. GuideDungeon stores the info and turns its one-based group
/// and scene numbers into zero-based selections for the world map and scenario, with difficulty 1
/// when hard. For example, group 2, scene 3 gives 1 and 2. GuideTowerBless opens the tower panel at
/// the checkpoint named by iParameter[0]. It then sends ClickRight to the current checkpoint item
/// while that item's page is below iParameter[1] / 2, using integer division, so 5 gives 2.
/// </summary>
public static class GuideConfig
{
    public class InfoDungeon
    {
        public int iGroupID;
        public int iSceneID;
        public bool bOpen;
        public bool bDifficult;

        public InfoDungeon(int iGroupID, int iSceneID, bool bOpen, bool bDifficult)
        {
            this.iGroupID = iGroupID;
            this.iSceneID = iSceneID;
            this.bOpen = bOpen;
            this.bDifficult = bDifficult;
        }
    }

    public static InfoDungeon m_Dungeon;

    public static void GuideDungeon(InfoDungeon info, bool bForce)
    {
        m_Dungeon = info;
        DuplicateWorldMap.entryIDTemp = info.iGroupID - 1;
        DuplicateScenario.sceneSelectID = info.iSceneID - 1;
        DuplicateScenario.iDifficultyCur = info.bDifficult ? 1 : 0;
    }

    public static void GuideTowerBless(G_TaskSystem target, bool bForce)
    {
        TowerMainPanel.Create();
        TowerMainPanel.PublicGoToCP(TowerAreaData.GetCheckpointByID(target.iParameter[0]));
        CheckpointItem item = CheckpointItem.oldItem;
        while (item != null && item.iPage < target.iParameter[1] / 2)
            item.SendMessage("ClickRight");
    }
}
