public static class BuildingManager
{
    public static XMap<int, BuildingDataInfo> buildingDataList = new XMap<int, BuildingDataInfo>();
}
