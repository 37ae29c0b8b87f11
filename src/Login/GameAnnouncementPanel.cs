/*
 * Popup that shows the first announcement from global data. The bool passed to Create reaches Init
 * and is kept as m_bOpenDaily. On destroy, three conditions must all hold: the flag is set,
 * sign-in is enabled, and the daily reward is not yet taken. In that case the popup opens the
 * daily window instead of running the base destroy logic.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameAnnouncementPanel : PopupWnd {

    public UITextListEx m_lbAnnouncement;

    public UIButton btnClose;

    private bool m_bOpenDaily;

    public bool OpenDaily { get { return m_bOpenDaily; } }

	// Use this for initialization
	void Start () {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);

        InitCollider(gameObject, "OnClose", true);

        Unit.CreateSubPanel(gameObject);
    }
	
	// Update is called once per frame
	void Update () {

    }

    protected override void Init(System.Object param)
    {
        // Param must be a boxed bool, as Create passes it.
        InitPanel((bool)param);

        base.Init(param);
    }

    protected override void OnDestroy()
    {
        if (MainUI.GetFunc(MainUI.FUNC.SignIn))
            if (PlayerData.MyData != null)
                if (PlayerData.MyData.GetData<CMD_G_DailyLogin>((long)D_SYSTEM_MESSAGE.SM_GET_DAILY_LOGIN_EVERYDAY_REWARD_INFO).bReward == 0 && m_bOpenDaily)
                {
                    // Returns without calling base.OnDestroy in this case.
                    MasterWnd.Create("WndDaily");
                    return;
                }
        base.OnDestroy();
    }

    public static void Create(bool bOpenDaily)
    {
        Create("DynamicPrefabs/Login/GameAnnouncementPanel", bOpenDaily);
    }

    void InitPanel(bool bOpenDaily)
    {
        UpdateDisplay();

        m_bOpenDaily = bOpenDaily;

        BoxCollider box = NGUITools.AddWidgetCollider(m_lbAnnouncement.transform.parent.gameObject);
        // Adding -center.z zeroes the collider's z centre and leaves x and y unchanged.
        box.center += new Vector3(0, 0, -box.center.z);
    }

    public void UpdateDisplay()
    {
        Dictionary<long, System.ValueType> map = PlayerData.GlobalData.GetDict((long)D_SYSTEM_MESSAGE.SM_GET_ANNOUNCEMENT_INFO);
        // Only the first value the dictionary enumerates is added; an empty map adds nothing.
        foreach (CMD_G_Announcement announcement in map.Values)
        {
            m_lbAnnouncement.Add(announcement.cContent);
            break; // Use the first info only
        }
    }

    public static void Destroy()
    {
        if (Instance != null)
            GameObject.Destroy(Instance.gameObject);
    }
}
