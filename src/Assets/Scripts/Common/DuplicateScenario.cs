using System.Collections.Generic;

// the dungeon scene window; its statics are the current world's scene choice
public class DuplicateScenario : MasterWnd
{
    public static int sceneSelectID;
    public static int iDifficultyCur;
    public static int m_EntryID;
    public static int isUpdate;
    public static List<SceneInfoEx[]> mSceneInfoEx = new List<SceneInfoEx[]>();

    public static void Destroy()
    {
        sceneSelectID = 0;
        iDifficultyCur = 0;
        m_EntryID = 0;
        isUpdate = 0;
        mSceneInfoEx.Clear();
    }
}
