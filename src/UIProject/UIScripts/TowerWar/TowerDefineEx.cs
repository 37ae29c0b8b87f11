using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Display helpers for the tower: area icon names and colours, reward text, attribute and resource
/// names, and a table mapping tower message types to handlers. The TOWER handler shows a toast.
/// </summary>
public static class TowerDefineEx
{
    // attribute names of G_AttributesReward.iType; 1 and 10.. are rates in percent
    public static string[] m_strAttrName = { "", "生命", "生命", "法力", "力量", "敏捷", "智力", "精神", "攻击", "防御", "命中", "闪避", "暴击", "韧性", "伤害", "免伤" };

    public static Dictionary<int, TowerMsgEx> m_towerMsg = new Dictionary<int, TowerMsgEx>
    {
        { (int)ENUM_TowerMsgType.TOWER, new TowerMsgEx(ShowTowerRecode) },
    };

    static string[] m_strResName = { "", "金币", "钻石", "潜能", "经验" };
    static Color[] m_areaColor = { Color.white, new Color(1f, 0.55f, 0.45f), new Color(0.5f, 0.75f, 1f), new Color(0.6f, 1f, 0.55f), new Color(1f, 0.9f, 0.5f) };

    public static string GetAreaBtIcon(int iAreaID)
    {
        // Builds the sprite name by appending the ID, so area 3 gives btn_area3.
        return "btn_area" + iAreaID;
    }

    public static Color GetAreaBgColor(int iAreaID)
    {
        // Wraps by modulo over five colours, so area 6 reuses area 1's colour.
        return m_areaColor[iAreaID % m_areaColor.Length];
    }

    public static string GetRewardText(CMD_G_NormalReward nr)
    {
        // Reads the four type and amount pairs and skips types outside 1 to 4; types 1 and 9 yield
        // a single entry, and TrimEnd removes the trailing space.
        int[] types = { nr.iResType0, nr.iResType1, nr.iResType2, nr.iResType3 };
        int[] nums = { nr.iResNum0, nr.iResNum1, nr.iResNum2, nr.iResNum3 };
        string str = string.Empty;
        for (int i = 0; i < types.Length; ++i)
        {
            if (types[i] > 0 && types[i] < m_strResName.Length)
            {
                str += UILabelEx.Get(m_strResName[types[i]]) + "+" + nums[i] + " ";
            }
        }
        return str.TrimEnd();
    }

    static void ShowTowerRecode()
    {
        Toast.Show(UILabelEx.Get("元素塔有新的战报"), null, "DynamicPrefabs/UIToast/Toast");
    }
}
