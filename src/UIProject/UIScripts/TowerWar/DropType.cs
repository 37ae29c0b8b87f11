/// <summary>
/// Builds an item type's icon name, e.g. type 3 gives icon_itemtype3.
/// </summary>
public static class DropType
{
    public static string GetTypeIcon(int iItemType)
    {
        return "icon_itemtype" + iItemType;
    }
}
