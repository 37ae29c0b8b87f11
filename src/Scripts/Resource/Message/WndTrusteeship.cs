/*
 * Raid window that shows the progress held in DuplicateData.mTrusteeship. Static fields act as a
 * shared channel: setting mIsUpdate makes the next Update redraw once and clear it, while mIsExit
 * and mGameObject let other code tell whether the window is open. RewardText builds one line per
 * entry of the raid's reward map.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// 扫荡界面
/// </summary>
public class WndTrusteeship : MasterWnd
{
    public static int mCount = 1;
    /// <summary>
    /// Mirrors the raid's state as an int; it falls back to TITLE when there is no raid or it is
    /// CLOSE.
    /// </summary>
    public static int mState = (int)TrusteeshipState.TITLE;
    public static bool mIsUpdate = false;
    public static bool mIsExit = false; // 界面存在
    public static GameObject mGameObject = null;

    public UILabel m_lbState;

    protected override IEnumerator InitDisplay()
    {
        mIsExit = true;
        mGameObject = gameObject;
        mIsUpdate = true;
        yield break;
    }

    void Update()
    {
        if (!mIsUpdate)
        {
            return;
        }
        mIsUpdate = false;

        DuplicateTrusteeship raid = DuplicateData.mTrusteeship;
        if (raid == null || raid.mState == TrusteeshipState.CLOSE)
        {
            mState = (int)TrusteeshipState.TITLE;
            m_lbState.text = "";
        }
        else
        {
            mState = (int)raid.mState;
            m_lbState.text = (raid.mState == TrusteeshipState.PLAYING)
                ? UILabelEx.Format("扫荡中 {0}/{1}，剩余{2}秒", raid.mCurrentTime, raid.mAllTimes, raid.mRemainTime)
                : UILabelEx.Format("扫荡结束 {0}/{1}", raid.mCurrentTime, raid.mAllTimes);
        }
    }

    void OnDestroy()
    {
        // Only the instance that registered itself clears the shared fields, so destroying an
        // older window does not unregister a newer one.
        if (mGameObject == gameObject)
        {
            mIsExit = false;
            mGameObject = null;
        }
    }

    /// <summary>
    /// 每次扫荡的奖励
    /// </summary>
    public static string RewardText()
    {
        StringBuilder sb = new StringBuilder();
        if (DuplicateData.mTrusteeship != null)
        {
            foreach (CMD_G_RaidsReward r in DuplicateData.mTrusteeship.mRaidsRewardMap.Values)
            {
                // Puts a newline before every entry but the first.
                sb.Append(sb.Length > 0 ? "\n" : "");
                // The count is shown one above iCurrentTime, so 0 prints as the first raid.
                sb.Append(UILabelEx.Format("第{0}次扫荡：金币+{1}，经验+{2}", r.iCurrentTime + 1, r.iGold, r.iExperience));
            }
        }
        return sb.ToString();
    }
}
