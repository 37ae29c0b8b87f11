/// <summary>
/// Splits a packed code by decimal places: 12034056 gives type 12, group 34 and scene 56.
/// </summary>
public static class TaskData
{
    public static void DecodeDuplicate(int code, ref int type, ref int groupID, ref int sceneID)
    {
        type = code / 1000000;
        groupID = code / 1000 % 1000;
        sceneID = code % 1000;
    }
}
