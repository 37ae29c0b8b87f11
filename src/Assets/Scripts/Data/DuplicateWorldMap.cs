/// <summary>
/// Static entry selection for the dungeon world map; Destroy zeroes both fields.
/// </summary>
public class DuplicateWorldMap
{
    public static int entryWorldSceneID;
    public static int entryIDTemp;

    public static void Destroy()
    {
        entryWorldSceneID = 0;
        entryIDTemp = 0;
    }
}
