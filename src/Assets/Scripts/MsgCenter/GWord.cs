/*
 * Maps attribute type numbers 1 to 6 to display names; no other numbers are present.
 */
using System.Collections.Generic;

public static class GWord
{
    public static Dictionary<int, string> dictAttrType = new Dictionary<int, string>()
    {
        { 1, "攻击" },
        { 2, "防御" },
        { 3, "生命" },
        { 4, "速度" },
        { 5, "暴击" },
        { 6, "闪避" },
    };
}
