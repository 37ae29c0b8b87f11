/*
 * Caches the server's activity states in a static SortedDictionary keyed by event ID, so every
 * query walks them in ascending ID order. SetData is the only entry point that adds to the cache:
 * the first time an ID arrives it loads the event's static definition and reward from ScriptInfo,
 * and on every call it refreshes the server info and the completion deadline. The type queries
 * filter by the definition's iType. Clear empties the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ActivitiesData
{
    /// <summary>
    /// Maps an event type number to the sprite name of its icon.
    /// </summary>
    public static Hashtable ACTIVITY_ICON_NAME = new Hashtable
    {
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME, "hd_zaixian" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_CODE, "hd_jihuoma" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_TEL, "hd_shouji" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_VIP, "hd_vip" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOTTERY, "hd_zhuanpan" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPR_LOGIN, "hd_qiandao" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_1_SUM, "hd_leiji1" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2_SUM, "hd_leiji2" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2, "hd_libao" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_SERVER_FIGHT, "hd_fuzhan" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_DRGONBALL, "hd_longzhu" },
        { (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_MONTHCARD, "hd_yueka" },
    };

    private static SortedDictionary<int, ActivitiesData> m_dataMap = new SortedDictionary<int, ActivitiesData>();

    private CMD_G_ActiveEventInfo m_info;
    /// <summary>
    /// Absolute completion time in Unix seconds, computed when the data arrives so the countdown
    /// keeps running between server updates.
    /// </summary>
    private long m_lCompleteTime;
    private G_ActiveEventData m_data = new G_ActiveEventData();
    private G_ActiveEventReward m_reward = new G_ActiveEventReward();

    public static ActivitiesData SetData(CMD_G_ActiveEventInfo info)
    {
        ActivitiesData data;
        // The definition and reward are loaded only on first sight of an ID. Later calls reuse
        // them and replace only the server info.
        if (!m_dataMap.TryGetValue(info.iID, out data))
        {
            data = new ActivitiesData();
            ScriptInfo.GetActiveEventData(info.iID, ref data.m_data);
            ScriptInfo.GetActiveEventReward(data.m_data.iRewardID, ref data.m_reward);
            m_dataMap.Add(info.iID, data);
        }
        data.m_info = info;
        // For example, data arriving at now = 1000 with 300 seconds left gives a deadline of 1300.
        data.m_lCompleteTime = Now() + info.iCompleteLeftTime;
        return data;
    }

    public static void Clear()
    {
        m_dataMap.Clear();
    }

    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static void GetDataByType(int type, List<object> outList)
    {
        // The caller's list is cleared first, so an unknown type yields an empty list.
        outList.Clear();
        foreach (ActivitiesData data in m_dataMap.Values)
        {
            if (data.GetActivityType() == type)
            {
                outList.Add(data);
            }
        }
    }

    public static ActivitiesData GetFirstDataByType(int type)
    {
        // This returns the lowest event ID of that type, or null when there is none.
        foreach (ActivitiesData data in m_dataMap.Values)
        {
            if (data.GetActivityType() == type)
            {
                return data;
            }
        }
        return null;
    }

    public static ActivitiesData GetCurDataByType(int type)
    {
        long now = Now();
        foreach (ActivitiesData data in m_dataMap.Values)
        {
            // The event must have begun, and an iEndTime of 0 means it has no end. Both times are
            // compared with Unix seconds.
            if (data.GetActivityType() == type && data.m_info.iBeginTime <= now && (data.m_info.iEndTime == 0 || now < data.m_info.iEndTime))
            {
                return data;
            }
        }
        return null;
    }

    // the first stage not received yet; the last stage when all are received
    public static ActivitiesData FindCurOnlineGift()
    {
        // This stays null when no login-time event is cached at all.
        ActivitiesData last = null;
        foreach (ActivitiesData data in m_dataMap.Values)
        {
            if (data.GetActivityType() == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME)
            {
                if (data.m_info.iState != (int)ENUM_ActiveStatus.ACTIVE_RECEVED)
                {
                    return data;
                }
                last = data;
            }
        }
        return last;
    }

    public int GetCompeleteState()
    {
        // A login-time event that the server still calls uncompleted is reported as completed once
        // the local countdown reaches 0.
        if (m_info.iState == (int)ENUM_ActiveStatus.ACTIVE_UNCOMPLETE && GetActivityType() == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME && GetCompeletLeftTime() <= 0)
        {
            return (int)ENUM_ActiveStatus.ACTIVE_COMPLETED;
        }
        return m_info.iState;
    }

    public int GetCompeletLeftTime()
    {
        // This is clamped at 0. With a deadline of 1300, it gives 200 at time 1100 and 0 at time
        // 1400.
        return (int)Math.Max(0, m_lCompleteTime - Now());
    }

    public int GetActivityType()
    {
        return m_data.iType;
    }

    public int GetID()
    {
        return m_info.iID;
    }

    public int GetLeftTimes()
    {
        return m_info.iLeftTimes;
    }

    public G_ActiveEventData GetData()
    {
        return m_data;
    }

    public G_ActiveEventReward GetReward()
    {
        return m_reward;
    }
}
