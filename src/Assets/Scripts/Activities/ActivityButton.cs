/*
 * Drives one icon button in the activity bar for a single activity type. Create loads the prefab
 * with the type as param, and Ready names the object by the type's sort ID and calls InitButton,
 * which refreshes the type's data list and then UpdateDisPlay. UpdateDisPlay picks the current
 * ActivitiesData for the type and, from its completion state, shows an "ended" or "received" tip,
 * a countdown or a highlight effect. OnClick opens the panel for the type, and losing selection
 * asks the shared ActivityButtonList to collapse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityButton : MonoBehaviour
{
    public CityTime m_time;
    public UISprite m_spIcon;
    public UILabel m_lbTip;

    /// <summary>
    /// Current entry for this type, or null when none applies; OnClick, ClickOnlineGift and GetData
    /// all read it.
    /// </summary>
    private ActivitiesData m_curData = null;

    private int m_iActivityType = 0;
    private UISpriteAnimationEx m_effect = null;
    /// <summary>
    /// Filled by ActivitiesData.GetDataByType in InitButton.
    /// </summary>
    private List<System.Object> m_dataList = new List<System.Object>();

    public static void Create(GameObject parent, int iActivityType, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/ActivityButton", iActivityType, onFinish);
    }
	// Use this for initialization
	void Start () {
	
	}

    private void Ready(object param)
    {
        int iType = (int)param;
        G_ActiveEventType type = new G_ActiveEventType();
        // The return value of GetActiveEventType is ignored, so a missing type leaves the default
        // struct's sort ID.
        ScriptInfo.GetActiveEventType(iType, ref type);
        // The sort ID is zero-padded to six digits, e.g. 42 becomes "000042", so the names compare
        // in the same order as the numbers.
        name = type.iSortID.ToString().PadLeft(6, '0');
        InitButton(iType);
    }

	// Update is called once per frame
	void Update () {
	
	}

    public int GetActType()
    {
        return m_iActivityType;
    }

    public void InitButton(int iActivityType)
    {
        m_iActivityType = iActivityType;

        ActivitiesData.GetDataByType(iActivityType, m_dataList);
        UpdateDisPlay();
    }

    public void UpdateDisPlay()
    {
        // Online rewards use a dedicated current-gift lookup, lotteries take the first entry of
        // their type, and server fights fall back to the rest-period type when no fight entry is
        // current.
        if(m_iActivityType == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME)
        {
            m_curData = ActivitiesData.FindCurOnlineGift();
        }
        else if (m_iActivityType == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOTTERY)
        {
            m_curData = ActivitiesData.GetFirstDataByType((int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOTTERY);
        }
        else if (m_iActivityType == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_SERVER_FIGHT)
        {
            m_curData = ActivitiesData.GetCurDataByType((int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_SERVER_FIGHT);
            if (m_curData == null)
            {
                m_curData = ActivitiesData.GetCurDataByType((int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_SERVER_FIGHT_REST);
            }
        }
        else
        {
            m_curData = ActivitiesData.GetCurDataByType(m_iActivityType);
        }

        // With no current entry, the button shows the ended tip and returns before the icon is
        // set, so the icon keeps whatever sprite it already had.
        if (m_curData == null)
        {
            SetTip(true, UILabelEx.Get("已结束"));
            SetTime(false);
            SetEffect(false);
            return;
        }

        ENUM_ActiveStatus status = (ENUM_ActiveStatus)m_curData.GetCompeleteState();
        if (status == ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            SetTip(false);
            SetTime(false);
            SetEffect(true);
        }
        else if (status == ENUM_ActiveStatus.ACTIVE_UNCOMPLETE)
        {
            SetTip(false);
            // Only the online reward shows a countdown while uncomplete, and SetTime fills it from
            // the entry's remaining time.
            if (m_iActivityType == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME)
                SetTime(true);
            else
                SetTime(false);
            SetEffect(false);
        }
        else if (status == ENUM_ActiveStatus.ACTIVE_RECEVED)
        {
            SetTip(true, UILabelEx.Get("已领取"));
            SetTime(false);
            SetEffect(false);
        }
        // The icon name is looked up by the activity type.
        m_spIcon.spriteName = ActivitiesData.ACTIVITY_ICON_NAME[m_iActivityType] as string;
        m_spIcon.MakePixelPerfect();
    }

    void OnClick()
    {
        // Every type stops here when no entry is current, before the switch runs.
        if (m_curData == null)
        {
            Toast.Show("活动暂未开启或已结束！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        switch (m_iActivityType)
        {
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_CODE://激活码
                CDKeyPanel.Create();
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_1:
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2:
                BuyGiftBagPanel.Create(m_iActivityType);
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_TEL://手机绑定
                PhoneVerficationPanel.Create();
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME://在线奖励
                ClickOnlineGift();
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_VIP://vip
                ClickVIP();
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOTTERY:
                LotteryActivitiesPanel.Create();
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPR_LOGIN://签到
                CMD_G_DailyLogin login = PlayerData.MyData.GetData<CMD_G_DailyLogin>((long)D_SYSTEM_MESSAGE.SM_GET_DAILY_LOGIN_EVERYDAY_REWARD_INFO);
                // Opens the daily window when the daily login record's bReward is 0, and the
                // active window otherwise.
                if (login.bReward == 0)
                {
                    MasterWnd.CreateNew("WndDaily", null, null);
                }
                else
                {
                    MasterWnd.CreateNew("WndActive", null, null);
                }
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_1_SUM:
                AccumulateChargePanel.Create(m_iActivityType);
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2_SUM:
                AccumulateChargePanel.Create(m_iActivityType);
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_SERVER_FIGHT:
                WndServerClanPvPActivity.Create();
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_DRGONBALL:
                MasterWnd.Create("DragonBall/WndDragonBall", null, null);
                break;
            case (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_MONTHCARD:
                MasterWnd.Create("MonthCard/MonthCardWnd");
                break;
            default:
                Debug.LogError("error type ! = " + m_iActivityType);
                break;
        }
    }

    void ClickVIP()
    {
        // Players who are not VIP, or already at the top VIP level, get a toast instead of the
        // upgrade panel.
        if (!VIPData.IsVIP())
        {
            Toast.Show(UILabelEx.Get("VIP才能参加此活动！"), null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        if (VIPData.IsVIPFull())
        {
            Toast.Show(UILabelEx.Get("您已是最高等级VIP，无需参加此活动"), null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        VIPUpgradePanel.Create();
    }

    void ClickLimitGift()
    {

    }

    void ClickOnlineGift()
    {
        if (m_curData == null)
        {
            Toast.Show("没有在线礼包了！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // Uncomplete shows the remaining-time tip, completed sends the claim request and received
        // shows a toast; any other state does nothing.
        ENUM_ActiveStatus status = (ENUM_ActiveStatus)m_curData.GetCompeleteState();
        if (status == ENUM_ActiveStatus.ACTIVE_UNCOMPLETE)
        {
            OnlineGiftBagTip.Show(m_curData);
        }
        else if (status == ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            ActivitiesNetMsg.SendActiveRequest(m_curData.GetID());
        }
        else if(status == ENUM_ActiveStatus.ACTIVE_RECEVED)
        {
            Toast.Show("亲，您已领取过了，别太贪心哦", null, "DynamicPrefabs/UIToast/Toast");
        }
    }
    public ActivitiesData GetData()
    {
        return m_curData;
    }

    private void SetEffect(bool bActive)
    {
        if(bActive)
        {
            // Attaches the highlight effect to this button's GameObject; SetEffect(false) removes
            // it through DeleteEffectAnimation.
            GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 1f, "_UniqueAnimation");
        }
        else
        {
            GlobalMethod.DeleteEffectAnimation(gameObject);
        }
    }

    private void SetTime(bool bActive)
    {
        GameObject obj = m_time.gameObject;
        // Toggles only when the state changes; when shown, the countdown is reset from m_curData,
        // which UpdateDisPlay has already checked for null on that path.
        if (obj.activeSelf != bActive)
            obj.SetActive(bActive);

        if(bActive)
            m_time.SetTime(m_curData.GetCompeletLeftTime());
    }

    private void SetTip(bool bActive, string strTip = "")
    {
        GameObject lb = m_lbTip.gameObject;
        if (lb.activeSelf != bActive)
            lb.SetActive(bActive);

        if(bActive)
            m_lbTip.text = strTip;
    }

    private void OnSelect(bool bSelect)
    {
        if (!bSelect)
        {
            // When selection is lost, the list collapses unless the click hit the drag container,
            // one of its direct children or the list object itself, or the online gift tip is the
            // current window.
            BoxCollider lastHit = UICamera.lastHit.collider as BoxCollider;
            if (lastHit)
            {
                Transform hit = lastHit.transform;
                if (MasterWnd.Wnd is OnlineGiftBagTip || hit == ActivityButtonList.GetInstance.m_objDragItem || hit.parent == ActivityButtonList.GetInstance.m_objDragItem || hit == ActivityButtonList.GetInstance.transform)
                    return;
            }
            ActivityButtonList.ForcusHideButtons();
        }
    }
}
