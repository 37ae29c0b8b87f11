/*
 * Starts a level load, recording its name and clearing the first-entry flag. It also builds a
 * scene's music path under Music/.
 */
using UnityEngine;

public class Loading
{
    public static string NextLevelName;

    public static void LoadLevel(string strLevel)
    {
        NextLevelName = strLevel;
        EnterGame.mIsFirstEntry = false;
        Application.LoadLevel(strLevel);
    }

    public static string PreloadSceneMusic(string strLevel)
    {
        return "Music/" + strLevel;
    }
}
