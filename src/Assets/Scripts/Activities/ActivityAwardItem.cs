/*
 * Builds one row of an activity's reward list: a numbered goal text, up to six reward icons, and
 * either a "go do it" button or a claim button. CreateItem queues the prefab load with the row
 * index and activity data packed in a Param, and Ready unpacks it, names the object after the
 * activity ID and runs Init. Init wires both buttons to ClickDone and ClickGet by method name,
 * sets the button state, writes the goal text, fills the rewards and then moves the buttons when
 * there are few rewards. m_data, set in Init, is what both click handlers read later.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ActivityAwardItem : MonoBehaviour
{
    private const string PATH = "DynamicPrefabs/Activities/ActivityAwardItem";
    private const int WINDOWN_HEIGHT1 = 100;
    private const int WINDOWN_HEIGHT2 = 183;

    public GameObject m_btGet;
    public GameObject m_btDone;
    public GameObject m_line;
    public UILabel m_lbExplain;
    public UILabel m_lbBtDoneTip;
    public UILabel m_lbBtGetTip;

    /// <summary>
    /// Reward icon slots that InitReward fills in order; the checks use m_rewardItem.Length rather
    /// than six, so a different array size set on the object changes how many rewards can show.
    /// </summary>
    public PropItem[] m_rewardItem = new PropItem[6];

    /// <summary>
    /// Number of slots InitReward filled; Init reads it afterwards to pick the button layout.
    /// </summary>
    private int m_iAwardCount = 0;
    private ActivitiesData m_data = null;
	// Use this for initialization
	void Start ()
    {

    }

    public static void CreateItem(int iIndex, ActivitiesData data, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        // The index and data travel as one boxed Param through AddChild's single param argument,
        // so Ready must cast back to this same struct.
        Param param = new Param();
        param.iIndex = iIndex;
        param.adata = data;
        AssetBundleLoader.AddChild(parent,PATH,param,onFinish);
    }

    private void Ready(object param)
    {
        // The cast throws InvalidCastException if anything other than a Param arrives.
        Param info = (Param)param;
        // The GameObject name becomes the activity ID as text, e.g. ID 305 gives "305".
        name = info.adata.GetID().ToString();
        Init(info.iIndex,info.adata);    
    }

    private void Init(int iIndex, ActivitiesData data)
    {
        // Clicks on the two buttons are routed by method name, so renaming ClickDone or ClickGet
        // means changing these strings too.
        GlobalMethod.RegistObjectMessage(m_btDone, gameObject, "ClickDone", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btGet, gameObject, "ClickGet", UIButtonMessage.Trigger.OnClick, true);

        // Stored first so that ClickDone and ClickGet, which dereference m_data, have it once Init
        // has run.
        m_data = data;
        SetButtonState(data.GetCompeleteState());
        G_ActiveEventData _data = data.GetData();
        // Only iProperty1 drives the text; depending on iType it is either a goal amount or a
        // lookup ID.
        InitExplain(iIndex,_data.iType, _data.iProperty1, _data.fProperty2);
        InitReward(data);

        // Must run after InitReward, which sets m_iAwardCount; with three or fewer rewards the
        // buttons and the divider move to fixed positions, otherwise the prefab positions stay.
        if (m_iAwardCount <= 3)
        {
            m_btGet.transform.localPosition = new Vector3(264, -100, 0);
            m_btDone.transform.localPosition = new Vector3(264, -100, 0);
            m_line.transform.localPosition = new Vector3(155, -130, 0);
        }
    }

    private void InitExplain(int iIndex, int iType, float fCount1, float fCount2)
    {
        // The text starts with the row number and an enumeration comma, e.g. index 3 gives "3、"
        // followed by the goal description.
        string strExplain = iIndex + "、";
        switch (iType)
        {
            case 1:
                // Amounts are floats in the data and the int cast truncates toward zero, so 99.9
                // shows as 99.
                strExplain += UILabelEx.Format("累计充值{0}钻石 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 2:
                strExplain += UILabelEx.Format("单笔充值{0}钻石 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 3:
                strExplain += UILabelEx.Format("累计充值{0}钻石 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 4:
                strExplain += UILabelEx.Format("单笔消费{0}钻石 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 5:
                strExplain += UILabelEx.Format("累计登陆{0}天 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "未完成";
                break;
            case 6:
                strExplain += UILabelEx.Format("领主等级达到{0}级 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "未完成";
                break;
            case 7:
                strExplain += UILabelEx.Format("宠物等级达到{0}级 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "未完成";
                break;
            case 8:
                strExplain += UILabelEx.Format("军队等级达到{0}级 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上升级";
                break;
            case 9:
                break;
            case 10:
                // Looks up the army by ID; on success its UTF-8 name bytes are decoded, trimmed by
                // Converter.RealTrim and passed through UILabelEx.Get before formatting.
                G_Army arm = new G_Army();
                bool bArm = ScriptInfo.GetArmyBase((int)fCount1, ref arm);
                if (bArm)
                {
                    strExplain += UILabelEx.Format("获得军队{0} 奖励", UILabelEx.Get(Converter.RealTrim(Encoding.UTF8.GetString(arm.cArmyName))));
                    m_lbBtDoneTip.text = "未完成";
                }
                else
                {
                    Debug.LogError("error army id = " + (int)fCount1);
                    // On a failed lookup the whole string, row number prefix included, is replaced
                    // by the configuration-error message, and the done-button tip keeps its
                    // previous text.
                    strExplain = "配置错了，亲！";
                }
                break;
            case 11:
                strExplain += UILabelEx.Format("军衔等级达到{0}级 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上升级";
                break;
            case 12:
                strExplain += UILabelEx.Format("竞技场排名达到第{0}名 奖励", (int)fCount1);
                m_lbBtDoneTip.text = "马上战斗";
                break;
            case 13:
                strExplain += UILabelEx.Format("累计金币达到{0}  奖励", (int)fCount1);
                m_lbBtDoneTip.text = "未完成";
                break;
            case 14:
                strExplain += UILabelEx.Format("累计食物达到{0}  奖励", (int)fCount1);
                m_lbBtDoneTip.text = "未完成";
                break;
            case 15:
                strExplain += UILabelEx.Format("累计文明度达到{0}  奖励", (int)fCount1);
                m_lbBtDoneTip.text = "未完成";
                break;
            case 16:
                List<G_TalentStatus> lTalents = new List<G_TalentStatus>();
                // Only the first talent entry returned supplies the name; a count of zero or less
                // counts as a failed lookup.
                int iNTalent = ScriptInfo.GetTalentStatus((int)fCount1, lTalents);
                if (iNTalent > 0)
                {
                    strExplain += UILabelEx.Format("学会潜能{0} 奖励", UILabelEx.Get(Converter.RealTrim(Encoding.UTF8.GetString(lTalents[0].strName))));
                    m_lbBtDoneTip.text = "未完成";
                }
                else
                {
                    Debug.LogError("error telent id = " + (int)fCount1);
                    strExplain = "配置错了，亲！";
                }
                break;
            case 17:	
                G_FightingScene dup = new G_FightingScene();
                int iDupType = 0, iGroupID = 0, iSceneID = 0;
                // fCount1 packs the dungeon type, group and scene into one number; only group and
                // scene feed the lookup, and only a return of exactly 1 counts as found.
                TaskData.DecodeDuplicate((int)fCount1, ref iDupType, ref iGroupID, ref iSceneID);
                int iFound = ScriptInfo.GetFightingScene(iGroupID, iSceneID, 0, ref dup);
                if (iFound == 1)
                {
                    strExplain += UILabelEx.Format("通关副本{0} 奖励", UILabelEx.Get(Converter.RealTrim(Encoding.UTF8.GetString(dup.cSceneName))));
                    m_lbBtDoneTip.text = "进入副本";
                }
                else
                {
                    Debug.LogError("error tduplicate id = " + (int)fCount1);
                    strExplain = "配置错了，亲！";
                }
                break;
            default:
                // Unknown types log an error and leave only the row-number prefix as the text.
                Debug.LogError("error type = " + iType);
                break;
        }

        // The finished text is wrapped in a colour tag with hex colour EE3C0C after every case,
        // the error ones included.
        m_lbExplain.text = GlobalMethod.SetStringColor(strExplain, "EE3C0C");
    }

    private void InitReward(ActivitiesData data)
    {
        // Fills slots in a fixed priority: gold, food, XP, talent, prestige, stamina, then the
        // four prop entries. Each positive amount takes the next free slot; for example gold 100,
        // food 0, iPropNum1 2 and nothing else puts gold in slot 0 and prop 1 in slot 1, leaving
        // m_iAwardCount at 2.
        G_ActiveEventReward reward = data.GetReward();
        PropItem item = null;
        // One G_NomalValue is reused for every slot, and each block calls SetInfoNew before the
        // next block overwrites it.
        G_NomalValue value = new G_NomalValue();
        // Reset so that repeated calls do not carry over an earlier count.
        m_iAwardCount = 0;

        // Every block also checks the slot limit, so rewards past the last slot are dropped
        // without error.
        if (reward.iGold > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            // Type 1 entries are built-in resources with fixed IDs; the type 2 entries further
            // down are props whose ID comes from the reward data.
            value.iType = 1;
            value.iID = 1;//金钱
            value.iCount = reward.iGold;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iFood > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 1;
            value.iID = 4;//食物
            value.iCount = reward.iFood;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iXP > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 1;
            value.iID = 10;//文明
            value.iCount = reward.iXP;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iTalent > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 1;
            value.iID = 6;//潜能点
            value.iCount = reward.iTalent;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iPrestige > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 1;
            value.iID = 12;
            value.iCount = reward.iPrestige;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iStamina > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 1;
            value.iID = 5;//军衔点
            value.iCount = reward.iStamina;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iPropNum1 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            // Props use the configured ID, and an entry shows only when its count is positive,
            // whatever the ID.
            value.iType = 2;
            value.iID = reward.iPropID1;
            value.iCount = reward.iPropNum1;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iPropNum2 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 2;
            value.iID = reward.iPropID2;
            value.iCount = reward.iPropNum2;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iPropNum3 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 2;
            value.iID = reward.iPropID3;
            value.iCount = reward.iPropNum3;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }

        if (reward.iPropNum4 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            item = m_rewardItem[m_iAwardCount];
            value.iType = 2;
            value.iID = reward.iPropID4;
            value.iCount = reward.iPropNum4;
            item.SetInfoNew(value);
            m_iAwardCount++;
        }
		
		// Unused slots are hidden; in the example above, slots 2 to 5 are deactivated. Filled
		// slots are not re-activated here.
		for(int i = m_iAwardCount; i < m_rewardItem.Length; i++)
		{
			m_rewardItem[i].gameObject.SetActive(false);
		}
    }
	
	public int GetWindowHeight()
	{
		// Returns the vertical size of the bounds around all widgets under this transform,
		// truncated to int, so it reflects the layout Init applied.
		return (int)NGUIMath.CalculateRelativeWidgetBounds(transform).size.y;
	}
	
    private void ClickDone()
    {
        // Read for every type, though only the toast branches use it.
        int iLeftTimes = m_data.GetLeftTimes();
        // Branches on the activity type from the data, not on the per-row iType that InitExplain
        // uses.
        switch (m_data.GetActivityType())
        {
            case 1://累计充值送VIP
                ChargeWnd.Create();
                break;
            case 2://单笔充值送VIP
                ChargeWnd.Create();
                break;
            case 3://累计充值送经验
                ChargeWnd.Create();
                break;
            case 4://单笔消费送好礼
                ChargeWnd.Create();
                break;
            case 5://累计登陆
                // The remaining count is coloured red (ff0000) and inserted into the toast text.
                Toast.Show(UILabelEx.Format("还需要登录 {0} 天",GlobalMethod.SetStringColor(iLeftTimes.ToString(),"ff0000")), null, "DynamicPrefabs/UIToast/Toast");
                break;
            case 6://领主
                Toast.Show(UILabelEx.Format("还需要升 {0} 级", GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000")), null, "DynamicPrefabs/UIToast/Toast");
                break;
            case 7://宠物
                Toast.Show(UILabelEx.Format("还需要升 {0} 级", GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000")), null, "DynamicPrefabs/UIToast/Toast");
                break;
            case 8://军队
                Toast.Show(UILabelEx.Format("还需要升 {0} 级", GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000")), null, "DynamicPrefabs/UIToast/Toast");
                break;
            case 9://宠物
                Toast.Show("还没有该宠物！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case 10://军队
                Toast.Show("还没有该军队！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case 11://军衔
                Toast.Show(UILabelEx.Format("还需要升 {0} 级", GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000")), null, "DynamicPrefabs/UIToast/Toast");
                break;
            // Types 12 to 16 do nothing on click.
            case 12://竞技场
                break;
            case 13://侦察
                break;
            case 14://乱世
                break;
            case 15://出征
                break;
            case 16://主城潜能
                break;
            case 17://精英副本
                G_ActiveEventData actEvent = m_data.GetData();
                int iType = 0, iGroupID = 0, iSceneid = 0;
                // Uses the same packed dungeon ID as InitExplain; the last InfoDungeon flag is
                // true for every dungeon type except 1.
                TaskData.DecodeDuplicate(actEvent.iProperty1, ref iType, ref iGroupID, ref iSceneid);
				GuideConfig.GuideDungeon(new GuideConfig.InfoDungeon(iGroupID,iSceneid,false,!(iType == 1)), false);
                break;
            default:
                Debug.LogError("error activity tyep = " + m_data.GetActivityType());
                break;
        }
    }

    private void ClickGet()
    {
        // Only the completed state sends the claim request. The received state also shows the get
        // button (see SetButtonState), but a click there shows the "condition not met" toast.
        if (m_data.GetCompeleteState() == (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            ActivitiesNetMsg.SendActiveRequest(m_data.GetID());
        }
        else
        {
            Toast.Show("没有达到领取条件！", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    private void SetUncompleteLable()
    {
        switch (m_data.GetActivityType())
        {
            case 1://累计充值送VIP
                break;
            case 2://单笔充值送VIP
                break;
            case 3://累计充值送经验
                break;
            case 4://单笔消费送好礼
                break;
            case 5://累计登陆
                break;
            case 6://领主
                break;
            case 7://宠物
                break;
            case 8://军队
                break;
            case 9://宠物
                break;
            case 10://军队
                break;
            case 11://军衔
                break;
            case 12://竞技场
                break;
            case 13://侦察
                break;
            case 14://乱世
                break;
            case 15://出征
                break;
            case 16://主城潜能
                break;
            case 17://精英副本
                break;
            default:
                m_lbBtGetTip.text = "错误类型";
                Debug.LogError("error activity tyep = " + m_data.GetActivityType());
                break;
        }
    }

    /// <summary>
    /// Public so the owner can refresh the row when its status changes; each of the three known
    /// states shows exactly one of the two buttons, and any other value hides both.
    /// </summary>
    public void SetButtonState(int iState)
    {
        switch ((ENUM_ActiveStatus)iState)
        {
            case ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
                m_btDone.SetActive(true);
                m_btGet.SetActive(false);
                break;
            case ENUM_ActiveStatus.ACTIVE_COMPLETED:
                m_btDone.SetActive(false);
                m_btGet.SetActive(true);
                m_lbBtGetTip.text = "可领取";
                break;
            case ENUM_ActiveStatus.ACTIVE_RECEVED:
                m_btDone.SetActive(false);
                m_btGet.SetActive(true);
                m_lbBtGetTip.text = "已领取";
                break;
            default:
                m_btGet.SetActive(false);
                m_btDone.SetActive(false);
                Debug.LogError("error state = " + iState);
                break;
        }
    }

    /// <summary>
    /// Carries CreateItem's arguments to Ready.
    /// </summary>
    private struct Param
    {
        public int iIndex;
        public ActivitiesData adata;
    }
}
