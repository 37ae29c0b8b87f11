/*
 * Leaderboard window with five tabs. On open it attaches an LBTabButton to each named child
 * button, giving it its tab by index and this window, then shows the Level list; ChangeTab
 * activates only the list whose index equals the tab.
 */
using System.Collections;
using UnityEngine;

public class WndLeaderboard : MasterWnd
{
    public enum EActiveLeaderboard
    {
        Level,
        Power,
        Team,
        Flag,
        Name,
    }

    public const string WIN_PATH = "DynamicPrefabs/UILeaderboard/WndLeaderboard";
    /// <summary>
    /// Order must follow EActiveLeaderboard, since each index is cast to its tab and also picks
    /// m_goLists.
    /// </summary>
    private static readonly string[] TAB_BUTTONS = { "BtLevel", "BtPower", "BtTeam", "BtFlag", "BtName" };
    public GameObject[] m_goLists;

    public static void Create()
    {
        MasterWnd.Create(WIN_PATH);
    }

    protected override IEnumerator InitDisplay()
    {
        for (int i = 0; i < TAB_BUTTONS.Length; i++)
        {
            LBTabButton tab = transform.FindChild(TAB_BUTTONS[i]).gameObject.AddComponent<LBTabButton>();
            tab.m_Tab = (EActiveLeaderboard)i;
            tab.m_Window = this;
        }
        ChangeTab(EActiveLeaderboard.Level);
        yield break;
    }

    public void ChangeTab(EActiveLeaderboard tab)
    {
        for (int i = 0; i < m_goLists.Length; i++)
            m_goLists[i].SetActive(i == (int)tab);
    }
}
