/*
 * Hosts the collapsible bar of activity buttons and is reachable through a static instance set in
 * Start. Once the player has logged in, Update builds one ActivityButton per type in
 * m_iShowButtonList. UpdateButton later refreshes the buttons, drops those with nothing to show
 * and lays out the rest. The drag container slides between y 0 and m_iHideY with a short tween on
 * click or deselect, and every frame the online-reward countdown is copied into lbOnlineTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityButtonList : MonoBehaviour
{
    private const int BUTTON_COUNT_PER_LINE = 5;
    private const int BUTTON_SIZE = 92;

    public Transform m_objDragItem;
    /// <summary>
    /// Local y of the drag container when collapsed; expanded is y 0.
    /// </summary>
    public int m_iHideY = 210;
    public UISprite m_spBg;
    public UILabel lbOnlineTime;

    private bool m_bInit = false;
    private TweenPosition m_tp = null;
    private UISpriteAnimationEx m_effect = null;

    static private ActivityButtonList m_hInstance = null;

    /// <summary>
    /// Button types in creation order; a type that is not listed never gets a button.
    /// </summary>
    private int[] m_iShowButtonList =new int[]{
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME,		//	在线奖励
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_CODE,			//	激活码
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_TEL, 			//	绑定手机
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_VIP, 			//	VIP领取
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOTTERY,		//	转盘
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPR_LOGIN,		//	签到
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_1_SUM,	//	累计充值送一个档位VIP
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2_SUM, 	//	累计充值送二个档位VIP
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2,		//	充值二个档位优惠
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_SERVER_FIGHT,	//  服战
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_DRGONBALL,    //  龙珠
    (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_MONTHCARD,    // 月卡

    };

	/// <summary>
	/// Buttons keyed by activity type, stored as object and cast back to ActivityButton on use.
	/// </summary>
	public Dictionary<int,System.Object> m_btList = new Dictionary<int,object>();
	
	// Use this for initialization
	void Start ()
    {
        m_hInstance = this;
        Vector3 center = m_objDragItem.parent.localPosition;
        // Aligns the container's parent horizontally with this object while keeping its y and z.
        m_objDragItem.parent.localPosition = new Vector3(this.transform.localPosition.x, center.y, center.z);
	}

    void OnDestroy()
    {
        // Cleared so the static entry points do nothing after destruction.
        m_hInstance = null;
    }

    public static void UpdateDisplay()
    {
        if(m_hInstance != null)
        {
            m_hInstance.UpdateButton();
        }
    }

    public static void ForcusHideButtons()
    {
        if (m_hInstance != null)
        {
            m_hInstance.HideButtons();
        }
    }

	// Update is called once per frame
	void Update () {

        // Buttons are built once, on the first frame after login; m_bInit keeps this from
        // repeating.
        if(!m_bInit && CityMain.HasLogined())
        {
            m_bInit = true;
            InitButton();
        }

        ActivityButton indexBT = null;
        System.Object obj = null;
        m_btList.TryGetValue((int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LOGIN_TIME,out obj);
        indexBT = (ActivityButton)obj; 
        // The Unity bool test also treats a destroyed button as absent; the label is cleared
        // unless the online reward's countdown label is active.
        if (indexBT && indexBT.m_time.m_labelTime.gameObject.activeSelf)
        {
            if (indexBT.m_time.IsDone())
            {
                lbOnlineTime.text = "可领取";
            }
            else
                lbOnlineTime.text = indexBT.m_time.m_labelTime.text;
        }
        else
            lbOnlineTime.text = string.Empty;
	}

    void OnSelect(bool bSelect)
    {
        if (!bSelect)
        {
            BoxCollider lastHit = UICamera.lastHit.collider as BoxCollider;
            if (lastHit)
            {
                Transform hit = lastHit.transform;
                if (MasterWnd.Wnd is OnlineGiftBagTip || hit == m_objDragItem || hit.parent == m_objDragItem)
                    return;
            }
            HideButtons();
        }
    }

    private void UpdateButton()
    {
        bool bCanGet = false;
        ActivityButton indexBT = null;

        System.Object obj = null;

        List<Transform> listBt = new List<Transform>();
        bool bNeedLoad = false;
        int iStep =  0;
        foreach (int i in m_iShowButtonList)
        {
            iStep ++;
            // Existing buttons are re-initialised and classified at once. Missing ones are loaded
            // and classified in the callback, which adds to the same listBt and lays out again
            // once iStep has reached the list length.
            if (m_btList.TryGetValue(i, out obj))
            {
                indexBT = (ActivityButton)obj;
                indexBT.InitButton(i);
                if (CalCanGet(indexBT, listBt))
                    bCanGet = true;
            }
            else
            {
                bNeedLoad = true;
                ActivityButton.Create(m_objDragItem.gameObject, i, (GameObject go) =>
                    {
                        ActivityButton btn = go.GetComponent<ActivityButton>();
                        m_btList.Add(i, btn);
                        if (CalCanGet(btn, listBt))
                            bCanGet = true;
                        if (iStep >= m_iShowButtonList.Length)
                            OnLoadFinish(bCanGet, listBt);
                    });
            }
        }
        // Lays out the buttons already present; newly loaded buttons trigger a further layout from
        // their callbacks.
        OnLoadFinish(bCanGet, listBt);
    }

    private bool CalCanGet(ActivityButton indexBT, List<Transform> listBt)
    {
        bool bCanGet = false;
        ActivitiesData data = indexBT.GetData();
        // A button is destroyed and dropped from m_btList when it has no current entry, when it is
        // the LEVEL_2 type already received, or when it is the dragon ball type and WisingFinish
        // returns true. Otherwise it joins the layout, and a completed entry makes the bar glow.
        if (data == null || (data.GetCompeleteState() == (int)ENUM_ActiveStatus.ACTIVE_RECEVED && data.GetActivityType() == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_LEVEL_2) 
            || (data.GetActivityType() == (int)G_ActiveEventType_type.ACTIVE_EVENT_TYPE_DRGONBALL && (DragonBallData.myData.WisingFinish()))  
            )
        {
            GameObject.Destroy(indexBT.gameObject);
            m_btList.Remove(indexBT.GetActType());
        }
        else
        {
            listBt.Add(indexBT.transform);
            if (data.GetCompeleteState() == (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
            {
                bCanGet = true;
            }
        }
        return bCanGet;
    }

    private void OnLoadFinish(bool bCanGet, List<Transform> listBt)
    {
        SetEffect(bCanGet);
        SortChildren.Sort(listBt, BUTTON_SIZE, BUTTON_SIZE, BUTTON_COUNT_PER_LINE, BUTTON_COUNT_PER_LINE, SortChildren.Side.Right, false);

        Vector3 bgScale = m_spBg.transform.localScale;
        // The background width covers at most one full line and the height covers every line, plus
        // a 10-unit margin: 7 buttons give iCount 5 and iLines 2, so 470 by 194, and no buttons
        // give 10 by 10.
        int iCount = listBt.Count > BUTTON_COUNT_PER_LINE ? BUTTON_COUNT_PER_LINE : listBt.Count;
        int iRest = listBt.Count % BUTTON_COUNT_PER_LINE;
        int iLines = listBt.Count / BUTTON_COUNT_PER_LINE;

        if (iRest != 0)
        {
            iLines++;
        }

        bgScale.x = BUTTON_SIZE * iCount + 10;
        bgScale.y = BUTTON_SIZE * iLines + 10;
        m_spBg.transform.localScale = bgScale;
    }

    private void InitButton()
    {
        UpdateButton();

        Move();
    }

    private void Move()
    {
        Vector3 vPos = m_objDragItem.localPosition;
        if (m_bHide)
        {
            vPos.y = m_iHideY;

        }
        else
        {
            vPos.y = 0;
        }

        // A new TweenPosition is added on every move and removed in MoveEnd once it finishes.
        m_tp = m_objDragItem.gameObject.AddComponent<TweenPosition>();
        m_tp.from = m_objDragItem.localPosition;
        m_tp.to = vPos;
        m_tp.onFinished = MoveEnd;
        m_tp.duration = 0.3f;
    }

    void OnClick()
    {
        m_bHide = !m_bHide;        
        Move();
    }

    private void MoveEnd(UITweener tween)
    {
        TweenPosition.Destroy(tween);
    }

    public void HideButtons()
    {
        m_bHide = true;
        Move();
    }

    private void SetEffect(bool bActivc)
    {
        if(bActivc)
            GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 1f, "_UniqueAnimation");
        else
            GlobalMethod.DeleteEffectAnimation(gameObject);
    }
    public static ActivityButtonList GetInstance
    {
        get { return m_hInstance; }
    }

    /// <summary>
    /// Starts collapsed, so the first Move after login slides the container to m_iHideY.
    /// </summary>
    private bool m_bHide = true;
}
