using System.Collections.Generic;
using UnityEngine;

public static class SortChildren
{
    public enum Side
    {
        Left,
        Right,
    }

    // ordered by name, perLine to a line from side, lines going down
    public static void Sort(List<Transform> items, int cellWidth, int cellHeight, int maxLines, int perLine, Side side, bool bCenter)
    {
        items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < items.Count; i++)
        {
            int x = (i % perLine) * cellWidth;
            int y = -(i / perLine) * cellHeight;
            items[i].localPosition = new Vector3(side == Side.Left ? x : -x, y, items[i].localPosition.z);
        }
    }
}
