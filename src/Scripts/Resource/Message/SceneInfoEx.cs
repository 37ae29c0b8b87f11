/// <summary>
/// Wraps one SceneInfo value and has no other fields.
/// </summary>
public struct SceneInfoEx
{
    public SceneInfo sceneInfo;
}
