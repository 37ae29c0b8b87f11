/*
 * Clan window. Create closes any floating menu before opening the window prefab, and destroying
 * the window closes it again. IsClanLeader is false whenever clan data is absent.
 */
using UnityEngine;

public class ClanWndView : MasterWnd
{
    public const string WIN_PATH = "DynamicPrefabs/UIClan/ClanWndView";

    public bool IsClanLeader
    {
        get
        {
            return ClanData.MyData != null &&
                ClanData.MyData.GetData<CMD_G_FightTeamBase>().dwBossUID == PlayerInfo.m_dwGameID;
        }
    }

    public static void Create()
    {
        UIFloatMenu.Close();
        MasterWnd.Create(WIN_PATH);
    }

    void OnDestroy()
    {
        UIFloatMenu.Close();
    }
}
