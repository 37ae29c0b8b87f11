/// <summary>
/// Loads the icon atlas at DynamicPrefabs/Icon/Building plus the id and passes it to the callback
/// as object. The instance form uses its own iBuildingID, and iGrade does not affect the load.
/// </summary>
public class BuildingDataInfo
{
    public int iBuildingID;

    public static void GetBuildingAtalas(int iBuildingID, System.Action<object> callback)
    {
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/Building" + iBuildingID, null, delegate(UIAtlas atlas, UISprite sp)
        {
            callback(atlas);
        });
    }

    public void GetBuildingAtlas(System.Action<object> callback, int iGrade)
    {
        GetBuildingAtalas(iBuildingID, callback);
    }
}
