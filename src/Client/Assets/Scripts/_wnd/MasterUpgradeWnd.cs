/*
 * Builds the popup shown when the master reaches a grade, listing every building and function
 * whose unlock grade equals iGrade. Create opens the prefab through PopupWnd with the grade as its
 * parameter, and Init stores that grade in iGrade before the base class runs. Start then wires the
 * confirm button to OnClose and fills one row in a fixed order: buildings, then main functions,
 * then sub functions. All three fillers clone goSlot into pnFunc and share m_iSlotCount, so their
 * icons form a single horizontal row whatever their source.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterUpgradeWnd : PopupWnd
{
    /// <summary>
    /// Grade whose unlocks are listed; set from the Create parameter in Init and compared against
    /// building and function-open data.
    /// </summary>
    public int iGrade;

    public Number numGrade;
    public UIImageButton btnConfirm;
    public UIPanel pnFunc;
    public GameObject goSlot;
    /// <summary>
    /// Running count of slots placed by all three fillers; each slot goes at x = count * 90 before
    /// the count increments, e.g. x = 0, 90, 180 for three unlocks.
    /// </summary>
    int m_iSlotCount;

    /// <summary>
    /// Maps a function-open type to a '|'-separated entry: index 0 a label key, index 1 an atlas
    /// path, index 2 a sprite name. Types missing from this table are skipped by InitMainFunc.
    /// </summary>
    static readonly Dictionary<int, string> dictMainFunc = new Dictionary<int, string>{
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_FIRSTCHARGE, "首次充值奖励|Atlas/UI/UIMain|sys_14"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_VIP, "VIP奖励|Atlas/UI/UIMain/|sys_15"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_ACTIVITY, "活动|Atlas/UI/UIMain|sys_16"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_SIGN, "签到/活跃度|Atlas/UI/UIMain|sys_17"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_INSTANCE, "副本|Atlas/UI/UIMain|sys_18"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_BAG, "背包|Atlas/UI/UIMain|sys_7"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_SKILL, "技能|Atlas/UI/UIMain|sys_8"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_FORMATION, "阵法|Atlas/UI/UIMain|sys_9"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_UNION, "战队|Atlas/UI/UIMain|sys_20"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_SHOP, "商城|Atlas/UI/UIMain|sys_11"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_SANCTUARY, "设置|Atlas/UI/UIMain|sys_13"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_CHAT, "聊天|Atlas/UI/UIMain|sys_21"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_FRIEND, "好友|Atlas/UI/UIMain|sys_12"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_CREATETEAM, "组队|Atlas/UI/UIMain|sys_23"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_ONLINEREWARDS, "在线奖励|Atlas/UI/UIMain|sys_24"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_LEADERBOARD, "排行榜|Atlas/UI/UIMain|sys_28"}
    };

    /// <summary>
    /// Same entry format as dictMainFunc, read by InitSubFunc; unlike main entries, the label part
    /// is shown under the icon.
    /// </summary>
    static readonly Dictionary<int, string> dictSubFunc = new Dictionary<int, string>{
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_ITEM_ARTIFACT, "神器|DynamicPrefabs/Icon/TaskIcon|mi_18"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_ITEM_HONOR, "称号|DynamicPrefabs/Icon/TaskIcon|mi_31"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_ITEM_ENCHANTMENT, "附魔|DynamicPrefabs/Icon/TaskIcon|mi_37"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_MAIN_HONOR, "头衔|DynamicPrefabs/Icon/TaskIcon|mi_37"},

        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_BUILDING_BLACKSMITH, "强化|DynamicPrefabs/Icon/TaskIcon|mi_24"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_BUILDING_XILIAN, "洗炼|DynamicPrefabs/Icon/TaskIcon|mi_25"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_BUILDING_XIANGQIAN, "镶嵌|DynamicPrefabs/Icon/TaskIcon|mi_26"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_COMPOSE, "合成|DynamicPrefabs/Icon/TaskIcon|mi_36"},

        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_SIGN, "签到|DynamicPrefabs/Icon/TaskIcon|mi_30"},
        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_ACTIVITY, "活跃度|DynamicPrefabs/Icon/TaskIcon|mi_41"},

        {(int)eMasterFunctionOpenIcon.MASTER_FUNCTIONOPEN_SUB_BLACKMARKET, "黑市|DynamicPrefabs/Icon/TaskIcon|mi_7"},
    };

    void Awake()
    {
        // Raises the window by 10 units relative to wherever it was placed.
        transform.localPosition += new Vector3(0f, 10f, 0f);
    }
    // Use this for initialization
    void Start()
    {
        // Clicking the confirm button sends the OnClose message to this window's GameObject.
        GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, this.gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);

        InitStat();
        // The call order fixes the left-to-right order of the slots, because each filler continues
        // from the shared m_iSlotCount.
        InitBuilding();
        InitMainFunc();
        InitSubFunc(); // 模块开启

        // The slots were cloned from goSlot while it was still active, so hiding it now removes
        // only the template itself from view.
        goSlot.SetActive(false);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_MASTER_UP, AudioMain.STYLE.New);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitStat()
    {
        numGrade.SetValue(iGrade.ToString());
    }

    void InitMainFunc()
    {
        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PLAYERDATAID.MASTER_FUNCTIONOPENMGR_CMD_S);
        // Every value in this player data dictionary is cast to CMD_G_FunctionOpen; an entry of
        // another type would throw here.
        foreach (CMD_G_FunctionOpen functionInfo in dict.Values)
        {
            string value;
            // A slot is added only when the unlock grade matches and the type has an entry in
            // dictMainFunc.
            if (functionInfo.iGrade == iGrade && dictMainFunc.TryGetValue(functionInfo.iType, out value))
            {
                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                Transform goTrans = go.transform;
                UISprite icon = goTrans.Find("Icon").GetComponent<UISprite>();
                UILabel desc = goTrans.Find("Label").GetComponent<UILabel>();
                goTrans.localPosition = new Vector3(m_iSlotCount++ * 90, 0, 0);
                string[] split = value.Split('|');
                // The atlas loads asynchronously; split is declared inside the loop, so each
                // callback sets the sprite name from its own entry.
                AssetBundleLoader.LoadAtlas(split[1], icon, (atlas, s) =>
                {
                    s.spriteName = split[2];
                    s.MakePixelPerfect();
                });
                // Main functions show only the icon, so the label is cleared.
                desc.text = string.Empty;
            }
        }
    }

    void InitSubFunc()
    {
        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PLAYERDATAID.MASTER_FUNCTIONOPENMGR_CMD_S);
        foreach (CMD_G_FunctionOpen functionInfo in dict.Values)
        {
            string value;
            if (functionInfo.iGrade == iGrade && dictSubFunc.TryGetValue(functionInfo.iType, out value))
            {
                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                Transform goTrans = go.transform;
                UISprite icon = goTrans.Find("Icon").GetComponent<UISprite>();
                UILabel desc = goTrans.Find("Label").GetComponent<UILabel>();
                goTrans.localPosition = new Vector3(m_iSlotCount++ * 90, 0, 0);
                string[] split = value.Split('|');
                AssetBundleLoader.LoadAtlas(split[1], icon, (atlas, s) =>
                {
                    s.spriteName = split[2];
                    s.MakePixelPerfect();
                });
                // The label key from the entry is localized through UILabelEx.Get.
                desc.text = UILabelEx.Get(split[0]);
            }
        }
    }

    void InitBuilding()
    {
        foreach (BuildingDataInfo data in BuildingManager.buildingDataList.Values)
        {
            G_Building gBuilding = new G_Building();
            // Static building data is read by ID into a fresh G_Building; only buildings whose
            // iMasterGrade equals iGrade get a slot.
            ScriptInfo.GetBuildingData(data.iBuildingID, ref gBuilding);
            if (gBuilding.iMasterGrade == iGrade)
            {
                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                Transform goTrans = go.transform;
                UISprite sp = goTrans.Find("Icon").GetComponent<UISprite>();
                UILabel lb = goTrans.Find("Label").GetComponent<UILabel>();
                goTrans.localPosition = new Vector3(m_iSlotCount++ * 90, 0, 0);
                // The atlas arrives asynchronously, and the callback assigns it to this slot's
                // sprite.
                data.GetBuildingAtlas(atlas =>
                {
                    sp.atlas = (UIAtlas)atlas;
                }, -1);
                // The label key is the E_BuildingID enum name of the building ID, localized
                // through UILabelEx.Get.
                lb.text = UILabelEx.Get(((E_BuildingID)data.iBuildingID).ToString());
                GlobalMethod.ScaleSprite(sp, 0, 59);
            }
        }
    }

    protected override void Init(object param)
    {
        transform.localPosition = new Vector3(0, 0, 0);
        // param must be a boxed int, the grade passed to Create, or the cast throws; iGrade is set
        // before base.Init so it already holds the grade when the base class proceeds.
        iGrade = (int)param;
        base.Init(param);
    }

    protected override void OnDestroy()
    {
        AssetBundleLoader.UnloadAssetBundle("ui_4008_2.Texture", false);
        base.OnDestroy();
    }

    public static void Create(int iGrade)
    {
        // The grade passed here becomes the param that Init unboxes into iGrade.
        PopupWnd.Create("DynamicPrefabs/WndMasterUpgrade", iGrade, false);
    }
}
