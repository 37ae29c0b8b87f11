/*
 * Enemy-info window that shows the player's stamina and holds the diamond price of extra challenge
 * attempts. Its static methods look up the open window and do nothing when none exists, so they
 * may be called at any time; opening the window hides the strategy button and fills in stamina.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 副本敌情界面
/// </summary>
public class WndEnemyInfo : MasterWnd
{
    public static CMD_G_MarkInfo markInfo;
    /// <summary>
    /// PopUpWindow reads this both for the prompt text and for the balance check.
    /// </summary>
    public static int m_DiamondNum = 0;

    public GameObject m_btStrategy;
    public UILabel m_lbStamina;

    protected override IEnumerator InitDisplay()
    {
        m_btStrategy.SetActive(false);
        CheckBattle();
        yield break;
    }

    /// <summary>
    /// 攻略按钮，界面未打开时忽略
    /// </summary>
    public static void ButtonStrategyActive(bool bActive)
    {
        WndEnemyInfo wnd = MasterWnd.GetInstance<WndEnemyInfo>();
        if (wnd != null)
        {
            wnd.m_btStrategy.SetActive(bActive);
        }
    }

    /// <summary>
    /// 购买体力后刷新体力
    /// </summary>
    public static void CheckBattle()
    {
        WndEnemyInfo wnd = MasterWnd.GetInstance<WndEnemyInfo>();
        if (wnd != null)
        {
            wnd.m_lbStamina.text = UILabelEx.Format("体力：{0}", TownMain.GetMasterInfo().iStamina);
        }
    }
}
