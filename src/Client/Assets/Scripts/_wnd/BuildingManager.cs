/*
 * Process-wide building table keyed by int; every caller shares it, and nothing here ever resets
 * it.
 */
using System.Collections.Generic;

public static class BuildingManager
{
    public static Dictionary<int, BuildingDataInfo> buildingDataList = new Dictionary<int, BuildingDataInfo>();
}
