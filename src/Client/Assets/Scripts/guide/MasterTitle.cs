/*
 * Drives the master title window: it lists the titles returned by the script tables in two panels,
 * normal and special, shows the details of a title and sends a request to use one. InitDisplay
 * calls SortTitle, which fetches title IDs through GetTitleList and orders them in-use first, then
 * owned, then the rest. InitDisplay then loads one TitleItem prefab per ID asynchronously and
 * records each in ItemMap. ChangeSelectEffect stores the selected item, which OnButtonUseTitle
 * later reads to call UseTitle, while SetButtonEnable and UpdateDisplay refresh the button and
 * detail labels. UpdateTitleItem lays out the loaded items again in sortIdList order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class MasterTitle : MasterWnd
{
    public UISprite aniMaster;
    public UILabel lbHonorDesc;
    public UILabel lbGetDesc;
    public UILabel lbPersonName;
    public UILabel lbLeftTime;
    public UILabel lbAttrPlus;
    public UIPanel pnNormal;
    public UIPanel pnSpecial;
    public UIImageButton btUseTitle;
    public GameObject btnClose;
    public UIScrollBar vScrollBar;
    /// <summary>
    /// ID of the title flagged in use, set by SortTitle from player data; Start resets it to 0.
    /// </summary>
    public int m_CurrUseTitleId;
    /// <summary>
    /// Loaded TitleItem for each title ID, filled by the prefab load callbacks in InitDisplay; Add
    /// throws if an ID repeats.
    /// </summary>
    public Dictionary<int, TitleItem> ItemMap = new Dictionary<int, TitleItem>();

    /// <summary>
    /// GameObject of the currently selected item, set by ChangeSelectEffect; null means nothing is
    /// selected.
    /// </summary>
    GameObject titleItem;
    /// <summary>
    /// Title IDs in display order, rebuilt by SortTitle and read by InitDisplay and
    /// UpdateTitleItem.
    /// </summary>
    List<int> sortIdList = new List<int>();

    void Start()
    {
        m_CurrUseTitleId = 0;
        GlobalMethod.RegistObjectMessage(btUseTitle.gameObject, this.gameObject, "OnButtonUseTitle", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnClose, this.gameObject, "OnButtonClose", UIButtonMessage.Trigger.OnClick, true);
    }

    void Update()
    {
    }

    void OnButtonClose()
    {
        // After destroying itself, the window clears the static MasterWnd.Wnd reference and opens
        // the WndItem window in its place.
        UnityEngine.Object.Destroy(this.gameObject);
        MasterWnd.Wnd = null;
        MasterWnd.CreateNew("WndItem", null, null);
    }
    void UseTitle(int titleId)
    {
        CMD_G_TitleUse cmd;
        cmd.dwUserID = PlayerInfo.m_dwGameID;
        cmd.iTitleID = titleId;
        // The struct is serialized to bytes and sent under the master event main command with the
        // title-use sub command.
        byte[] array = Converter.Struct2Bytes(cmd);
        HandleGameNetMessage.SendNetData(array, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_TITLE_USE);
    }

    protected override IEnumerator InitDisplay()
    {
        // Waits until the end of the current frame before building the list.
        yield return new WaitForEndOfFrame();

        SortTitle();

        int iNormalCnt = 0;
        int iSpecialCnt = 0;
        foreach (int id in sortIdList)
        {
            G_MasterTitle titleData = new G_MasterTitle();
            ScriptInfo.G_GetMasterTitle(id, ref titleData);
           
            // Title types other than normal and special get no item.
            switch ((TITLETYPE)titleData.iType)
            {
                case TITLETYPE.TITLETYPE_NORMAL:
                    {                                              
                        AssetBundleLoader.AddChild(pnNormal.gameObject, "DynamicPrefabs/TitleItem", null, (obj) =>
                        {
                            // Runs when the prefab finishes loading; the row is placed at y = -45
                            // times the number of normal items loaded so far, so rows follow load
                            // completion order, e.g. the third to finish sits at y = -90.
                            obj.transform.localPosition = new Vector3(0, -iNormalCnt * 45, -1);
                            TitleItem item = obj.GetComponent<TitleItem>();
                            item.UpdateTitleData(id);
                            ItemMap.Add(id, item);
                            iNormalCnt++;
                        });
                    }
                    break;
                case TITLETYPE.TITLETYPE_SPECIAL:
                    {
                        AssetBundleLoader.AddChild(pnSpecial.gameObject, "DynamicPrefabs/TitleItem", null, (obj) =>
                        {
                            // Special titles keep their own counter, so both panels start at y =
                            // 0.
                            obj.transform.localPosition = new Vector3(0, -iSpecialCnt * 45, -1);
                            TitleItem item = obj.GetComponent<TitleItem>();
                            item.UpdateTitleData(id);
                            ItemMap.Add(id, item);
                            iSpecialCnt++;
                        });
                    }                
                    break;
            }

            if (PlayerData.MyData.hasData((long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, id))
            {
                G_TitleData data = (G_TitleData)PlayerData.MyData[(long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, id];
                TitleItem usedItem;
                // The lookup uses m_CurrUseTitleId rather than id, and since items enter ItemMap
                // only in the load callbacks, the effect is attached only if that item has already
                // loaded when this line runs.
                if (data.bIsUse && ItemMap.TryGetValue(m_CurrUseTitleId, out usedItem))
                {
                    Vector3 offset = new Vector3(5, 10, -1);
                    int rot = 0;
                    bool flip = false;
                    GlobalMethod.CreateEffectAnimation(usedItem.gameObject, "DynamicPrefabs/UIEffects/ui_5036", "5036_", offset, rot, flip, 1f, "_UniqueAnimation");                    
                }
            }
        }

        CMD_G_MasterData playerInfo = TownMain.GetMasterInfo();
        // [DD5402] and [-] are NGUI color markup that open and close a colored span around the
        // nickname.
        lbPersonName.text = "[DD5402]" + playerInfo.cNickName + "[-]";

        // The atlas path is built from the occupation number twice, e.g. occupation 3 gives
        // .../Masters/3/ma3; the callback starts a looping animation at 4 frames per second over
        // sprites prefixed daiji_, beginning with daiji_1.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + TownMain.MasterInfo.iOccupation.ToString() + "/ma" + TownMain.MasterInfo.iOccupation.ToString(), aniMaster, (atlas, sp) =>
         {
             sp.spriteName = "daiji_1";
             sp.MakePixelPerfect();
             UISpriteAnimationEx anim = sp.gameObject.AddComponent<UISpriteAnimationEx>();
             anim.mFPS = 4;
             anim.m_bIsLoop = true;
             anim.namePrefix = "daiji_";
         });


        // The guide resumes once all the prefab loads have been started; their callbacks may still
        // be pending.
        GuideArrow.Continue();
    }
    void OnButtonUseTitle()
    {
        // titleItem is set only by ChangeSelectEffect; with no selection a toast asks the player
        // to choose a valid title.
        if (titleItem == null)
        {
            Toast.Show(UILabelEx.Get("请选择有效的称号"), null , "DynamicPrefabs/UIToast/Toast");
            return;
        }

        TitleItem tempTitleItem = titleItem.gameObject.GetComponent<TitleItem>();
        // The use request carries the ID stored on the selected TitleItem.
        UseTitle(tempTitleItem.m_titleId);
    }

    public void SetButtonEnable(TitleItem.TitleState state)
    {        
        // Inactive uses the bt_hui skin; active and used both use bt_lv and differ only in the
        // label text. Values not listed leave the button unchanged.
        switch (state)
        {
            case TitleItem.TitleState.TITLE_INACTIVE:
                {
                    btUseTitle.GetComponentInChildren<UILabel>().text = UILabelEx.Get("使  用");
                    GlobalMethod.SetImageButtonSkin(btUseTitle, "bt_hui", "bt_hui", "bt_hui");
                }         
                break;
            case TitleItem.TitleState.TITLE_ACTIVE:
                {
                    btUseTitle.GetComponentInChildren<UILabel>().text = UILabelEx.Get("使  用");
                    GlobalMethod.SetImageButtonSkin(btUseTitle, "bt_lv", "bt_lv", "bt_lv");
                }             
                break;
            case TitleItem.TitleState.TITLE_USED:
                {
                    btUseTitle.GetComponentInChildren<UILabel>().text = UILabelEx.Get("取消使用");
                    GlobalMethod.SetImageButtonSkin(btUseTitle, "bt_lv", "bt_lv", "bt_lv");
                }              
                break;
        }
    }

    public void SortTitle()
    {
        sortIdList.Clear();
        // The buffer holds at most 128 IDs; GetTitleList fills it and the array is then trimmed to
        // the count received.
        int[] titleIdList = new int[128];
        List<int> activeIdList = new List<int>();
        List<int> notActiveIdList = new List<int>();
        int RecvCnt = GetTitleList(ref titleIdList);
        Array.Resize(ref titleIdList, RecvCnt);
        // Three buckets: IDs with player data flagged in use go straight into sortIdList, IDs with
        // player data not in use come next, and IDs without player data come last. For example,
        // IDs 5, 7, 9 where 7 is in use, 9 is owned and 5 has no data sort to 7, 9, 5.
        foreach (int id in titleIdList)
        {
            if (PlayerData.MyData.hasData((long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, id))
            {
                G_TitleData data = (G_TitleData)PlayerData.MyData[(long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, id];
                if (data.bIsUse)
                {
                    // If several titles are flagged in use, the last one visited is kept here,
                    // while all of them stay at the front of the list.
                    m_CurrUseTitleId = data.iTitleID;
                    sortIdList.Add(id);
                }
                else
                {
                    notActiveIdList.Add(id);
                }
            }
            else
            {
                activeIdList.Add(id);
            }
        }

        foreach (int id in notActiveIdList)
        {
            sortIdList.Add(id);
        }

        foreach (int id in activeIdList)
        {
            sortIdList.Add(id);
        }
    }

    int GetTitleList(ref int[] idList)
    {
        // The unmanaged buffer is sized in bytes as idList.Length * sizeof(int), e.g. 512 bytes
        // for 128 IDs.
        int len = Marshal.SizeOf(typeof(int));
        IntPtr intPtr1 = Marshal.AllocHGlobal(idList.Length * len);

        int RecvCnt = 0;
        try
        {
            // The return value is used as an element count for Marshal.Copy and later for
            // Array.Resize, so it must lie between 0 and idList.Length.
            RecvCnt = ScriptInfo.G_GetMasterTitleList(ref intPtr1, idList.Length * len);
            Marshal.Copy(intPtr1, idList, 0, RecvCnt);
        }
        finally
        {
            // Freeing in finally releases the buffer even if the call or the copy throws.
            Marshal.FreeHGlobal(intPtr1);
        }
        return RecvCnt;
    }
    public void ChangeSelectEffect(GameObject gameobject)
    {
        // Only the previous item is reset: its background returns to win_xiaokuang and its select
        // flag clears. The new item's highlight is not set here.
        if (titleItem != null)
        {
            TitleItem previousItem = titleItem.GetComponent<TitleItem>();
            previousItem.lbBg.spriteName = "win_xiaokuang";
            previousItem.m_bSelect = false;
            previousItem.lbBg.MakePixelPerfect();
        }

        titleItem = gameobject;
    }

    public void UpdateTitleItem()
    {
        int iNormalCnt = 0;
        int iSpecialCnt = 0;
        // The counters restart at zero and only loaded items are moved, so rows follow sortIdList
        // order instead of load order, and IDs not yet in ItemMap leave no gap.
        foreach (int id in sortIdList)
        {
            G_MasterTitle titleData = new G_MasterTitle();
            ScriptInfo.G_GetMasterTitle(id, ref titleData);

            TitleItem titleItem;
            if (ItemMap.TryGetValue(id, out titleItem))
            {
                if (titleData.iType == (int)TITLETYPE.TITLETYPE_NORMAL)
                {
                    titleItem.gameObject.transform.localPosition = new Vector3(0, -iNormalCnt * 45, -1);
                    iNormalCnt++;
                }
                else if (titleData.iType == (int)TITLETYPE.TITLETYPE_SPECIAL)
                {
                    titleItem.gameObject.transform.localPosition = new Vector3(0, -iSpecialCnt * 45, -1);
                    iSpecialCnt++;
                }
            }
        }
    }

    public void UpdateTime(string strTime)
    {
        // The time string is localized and wrapped in NGUI color markup.
        lbLeftTime.text = "[692A00]" + UILabelEx.Get(strTime) + "[-]";
    }

    public void UpdateDisplay(int titleId)
    {
        G_MasterTitle titleData = new G_MasterTitle();
        ScriptInfo.G_GetMasterTitle(titleId, ref titleData);

        // The description and acquisition texts come from byte fields of the title table,
        // converted with ChatInput.BytesToString.
        lbHonorDesc.text = UILabelEx.Get("[692A00]" + ChatInput.BytesToString(titleData.cDescript) + "[-]");

        // The label is cleared first, then one line is appended for each nonzero stat; positive
        // values get an explicit plus sign, and negative ones keep their minus.
        lbAttrPlus.text = string.Empty;
        if (titleData.iStrength > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]力量:[-] [0F6F04]+{0} [-]\\n", titleData.iStrength);
        else if (titleData.iStrength < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]力量:[-] [0F6F04]{0} [-]\\n", titleData.iStrength);

        if (titleData.iIntellect > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]精神:[-] [0F6F04]+{0} [-]\\n", titleData.iIntellect);
        else if (titleData.iIntellect < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]精神:[-] [0F6F04]{0} [-]\\n", titleData.iIntellect);

        if (titleData.iSpirit > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]意志:[-] [0F6F04]+{0} [-]\\n", titleData.iSpirit);
        else if (titleData.iSpirit < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]意志:[-] [0F6F04]{0} [-]\\n", titleData.iSpirit);

        if (titleData.iAgility > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]体质:[-] [0F6F04]+{0} [-]\\n", titleData.iAgility);
        else if (titleData.iAgility < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]体质:[-] [0F6F04]{0} [-]\\n", titleData.iAgility);

        // Rate fields are floats: values within 0.0001 of zero count as zero, and the value is
        // scaled by 100 for display, e.g. 0.05 shows as +5 %.
        if (titleData.fHitRate > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]命中率:[-] [0F6F04]+{0} %[-]\\n", titleData.fHitRate * 100);
        else if (titleData.fHitRate < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]命中率:[-] [0F6F04]{0} %[-]\\n", titleData.fHitRate * 100);

        if (titleData.fDodgeRate > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]闪避率:[-] [0F6F04]+{0} %[-]\\n", titleData.fDodgeRate * 100);
        else if (titleData.fDodgeRate < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]闪避率:[-] [0F6F04]{0} %[-]\\n", titleData.fDodgeRate * 100);

        if (titleData.fCritRate > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]暴击率:[-] [0F6F04]+{0} %[-]\\n", titleData.fCritRate * 100);
        else if (titleData.fCritRate < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]暴击率:[-] [0F6F04]{0} %[-]\\n", titleData.fCritRate * 100);

        if (titleData.fResilient > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]免爆:[-] [0F6F04]+{0} %[-]\\n", titleData.fResilient * 100);
        else if (titleData.fResilient < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]免爆:[-] [0F6F04]{0} %[-]\\n", titleData.fResilient * 100);

        // Integer stats use exact comparisons, so any nonzero value produces a line.
        if (titleData.iAttack > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]攻击力:[-] [0F6F04]+{0} [-]\\n", titleData.iAttack);
        else if (titleData.iAttack < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]攻击力:[-] [0F6F04]{0} [-]\\n", titleData.iAttack);

        if (titleData.iDefence > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]防御力:[-] [0F6F04]+{0} [-]\\n", titleData.iDefence);
        else if (titleData.iDefence < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]防御力:[-] [0F6F04]{0} [-]\\n", titleData.iDefence);

        if (titleData.iHealth > 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]生命值:[-] [0F6F04]+{0} [-]\\n", titleData.iHealth);
        else if (titleData.iHealth < 0)
            lbAttrPlus.text += UILabelEx.Format("[692A00]生命值:[-] [0F6F04]{0} [-]\\n", titleData.iHealth);

        if (titleData.fDmgIncPercent > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]伤害增加:[-] [0F6F04]+{0} %[-]\\n", titleData.fDmgIncPercent * 100);
        else if (titleData.fDmgIncPercent < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]伤害增加:[-] [0F6F04]{0} %[-]\\n", titleData.fDmgIncPercent * 100);

        if (titleData.fDmgDecPercent > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]伤害减免:[-] [0F6F04]+{0} %[-]\\n", titleData.fDmgDecPercent * 100);
        else if (titleData.fDmgDecPercent < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]伤害减免:[-] [0F6F04]{0} %[-]\\n", titleData.fDmgDecPercent * 100);

        if (titleData.fHealthPercent > 0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]生命加成:[-] [0F6F04]+{0} %[-]\\n", titleData.fHealthPercent * 100);
        else if (titleData.fHealthPercent < -0.0001f)
            lbAttrPlus.text += UILabelEx.Format("[692A00]生命加成:[-] [0F6F04]{0} %[-]\\n", titleData.fHealthPercent * 100);

        lbGetDesc.text = UILabelEx.Get("[692A00]" + ChatInput.BytesToString(titleData.cGetWay) + "[-]");        
    }
}
