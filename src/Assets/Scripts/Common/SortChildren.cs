using System.Collections.Generic;
using UnityEngine;

public static class SortChildren
{
    public enum Side
    {
        Left,
        Right,
    }

    // ordered by name (names that are numbers first, by value), perLine to a line from side, lines going down
    public static void Sort(List<Transform> items, int cellWidth, int cellHeight, int maxLines, int perLine, Side side, bool bCenter)
    {
        int iA, iB;
        items.Sort((a, b) =>
        {
            bool bA = int.TryParse(a.name, out iA), bB = int.TryParse(b.name, out iB);
            // Two numeric names compare by value, so "9" comes before "10". A numeric name sorts
            // before any other name, and the rest compare ordinally.
            return bA && bB ? iA.CompareTo(iB) : bA != bB ? bB.CompareTo(bA) : string.CompareOrdinal(a.name, b.name);
        });
        for (int i = 0; i < items.Count; i++)
        {
            // Example: with perLine 3 and cells 100 by 50, item 4 goes to column 1, row 1, at x
            // 100 and y -50.
            int x = (i % perLine) * cellWidth;
            int y = -(i / perLine) * cellHeight;
            // Right mirrors x to the negative side. z is kept as it was.
            items[i].localPosition = new Vector3(side == Side.Left ? x : -x, y, items[i].localPosition.z);
        }
    }
}
