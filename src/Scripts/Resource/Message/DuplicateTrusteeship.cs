/*
 * Tracks one raid run: total and current counts, remaining time and a state. Init sets PLAYING
 * when the remaining time is positive and STOP otherwise. RadisPlaying, Next and TimeMatch update
 * the timer; RaidStop sets it to zero, and RaidClose stops the run and then marks it closed.
 */
using System.Collections.Generic;

/// <summary>
/// 扫荡（托管）
/// </summary>
public class DuplicateTrusteeship
{
    public int mAllTimes;
    public int mCurrentTime;
    public long mRemainTime;
    public int mDiamond;
    public TrusteeshipState mState = TrusteeshipState.TITLE;
    public SortedDictionary<int, CMD_G_RaidsReward> mRaidsRewardMap = new SortedDictionary<int, CMD_G_RaidsReward>();

    public void Init(int worldID, int sceneID, int difficulty, int allTimes, int currentTime, long remainTime, bool bReset)
    {
        mAllTimes = allTimes;
        mCurrentTime = currentTime;
        mRemainTime = remainTime;
        mState = (remainTime > 0) ? TrusteeshipState.PLAYING : TrusteeshipState.STOP;
    }

    public void RadisPlaying(long remainTime)
    {
        mRemainTime = remainTime;
        mState = TrusteeshipState.PLAYING;
    }

    public void Next(long remainTime, int currentTime)
    {
        mRemainTime = remainTime;
        mCurrentTime = currentTime;
    }

    public void RaidStop()
    {
        mRemainTime = 0;
        mState = TrusteeshipState.STOP;
    }

    public void RaidClose()
    {
        RaidStop();
        // Assigned after RaidStop, so the final state is CLOSE rather than STOP, with the
        // remaining time still zero.
        mState = TrusteeshipState.CLOSE;
    }

    public void TimeMatch(long remainTime)
    {
        mRemainTime = remainTime;
    }
}
