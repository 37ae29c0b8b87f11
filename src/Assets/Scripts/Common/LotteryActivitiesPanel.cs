using UnityEngine;

// the lottery window: pulling the lever (BtRocker) spins it
public class LotteryActivitiesPanel : MasterWnd
{
    public UILabel m_lbResult;
    int m_iRunCount;

    public static void Create()
    {
        MasterWnd.Create("Activities/LotteryActivitiesPanel");
    }

    void ClickRun()
    {
        m_iRunCount++;
        m_lbResult.text = UILabelEx.Format("第{0}次抽奖", m_iRunCount);
    }
}
