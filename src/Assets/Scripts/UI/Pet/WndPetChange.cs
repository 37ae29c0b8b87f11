/*
 * Lets the player browse the pet forms they own as a row of head slots, preview one form's
 * portrait, passive skill and bonuses, and ask to switch to it. InitDisplay builds or refreshes
 * the slots from PetData.myData.changeIDList, and selecting a slot runs InfoInit, which refreshes
 * the preview side. A switch confirmed by the server reruns InitDisplay through UpdateDisplay, so
 * the equipped highlight moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WndPetChange : MasterWnd 
{
    public GameObject buttonChange;
    public UILabel lbSkillInfo;
    public UILabel lbAttr;
    public GameObject goPetList;
    public UISprite spPet;
    public UISprite spPassiveSkill;
    public UILabel lbName;
    /// <summary>
    /// The form being previewed, which the change button sends.
    /// </summary>
    int selectChangeID;
    int selectSkillID;
    PetHeadSlot[] petHeadSlots;
    bool bInit = false;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonChange, gameObject, "ButtonChange", UIButtonMessage.Trigger.OnClick);
    }

    void Update()
    {
    }

    protected override IEnumerator InitDisplay()
    {
        if (!bInit)
        {
            // The first pass selects the first owned form, so changeIDList must not be empty here.
            selectChangeID = PetData.myData.changeIDList[0];
            petHeadSlots = new PetHeadSlot[PetData.myData.changeIDList.Count];
        }
        // Slots below iMade already exist and are only refreshed; on later passes Resize keeps
        // them and adds room for forms gained since.
        int iMade = bInit ? petHeadSlots.Length : 0;
        System.Array.Resize(ref petHeadSlots, PetData.myData.changeIDList.Count);
            for (var i = 0; i < PetData.myData.changeIDList.Count; ++i)
            {
                // Copies for this iteration, since the load callback runs later and would
                // otherwise see the final loop values.
                var index = i;
                var id = PetData.myData.changeIDList[i];
                if (i >= iMade)
                {
                    if (!bInit)
                        selectChangeID = PetData.myData.changeIDList[0];
                    AssetBundleLoader.AddChild(goPetList, "DynamicPrefabs/pet/PetHeadSlot", null, delegate(GameObject go)
                    {
                        // Slots sit 100 units apart, so the fourth is at x = 300.
                        go.transform.localPosition = new Vector3(index * 100, 0, 0);
                        var headSlot = go.GetComponent<PetHeadSlot>();
                        // The flags mark the previewed form and the equipped form; InfoInit is
                        // passed as the slot's callback.
                        headSlot.SetHead(id, selectChangeID == id, PetData.myData.petInfo.iChangeID == id, InfoInit);
                        petHeadSlots[index] = headSlot;
                    });
                }
                else
                {
                    petHeadSlots[i].SetHead(id, selectChangeID == id, PetData.myData.petInfo.iChangeID == id, InfoInit);
                }
            }
        
        // Runs at once, even while new slots may still be loading.
        InfoInit(selectChangeID);
        bInit = true;
        yield return 1;
    }

    void InfoInit(int changeID)
    {
        selectChangeID = changeID;
        WndPet.CreatePetHead(changeID, spPet, WndPet.PetFixPos.Bottom, lbName);
        SkillInfo(changeID);
        AttrTxt(changeID);
    }

    public override void UpdateDisplay(object obj)
    {
        StartCoroutine(InitDisplay());
    }

    void SkillInfo(int changeID, bool bShowIcon = true)
    {
        // Cleared first so a failed lookup leaves an empty description and icon rather than the
        // previous form's.
        lbSkillInfo.text = string.Empty;
        spPassiveSkill.atlas = null;

        var petAdd = new G_PetAddition();
        if (0 >= ScriptInfo.GetPetAddition(changeID, ref petAdd))
        {
            Debug.LogError("pet not found : id = " + changeID);
            return;
        }
        var skMain = new G_SkillMain();
        if (0 >= ScriptInfo.GetSkillMain(petAdd.iPassiveSkill, ref skMain))
        {
            Debug.LogError("skill no found : id = " + petAdd.iPassiveSkill);
            return;
        }

        lbSkillInfo.text = ChatInput.BytesToString(skMain.szDesc);
        if (bShowIcon)
        {
            WndPet.CreatePetSkillIcon(petAdd.iPassiveSkill, spPassiveSkill);
        }
    }

    void AttrTxt(int changeID)
    {
        var pa = new G_PetAddition();
        // Unlike SkillInfo, a miss here leaves the old bonus text showing.
        if (0 >= ScriptInfo.GetPetAddition(changeID, ref pa))
        {
            return;
        }

        lbAttr.text = string.Empty;
        lbAttr.text += UILabelEx.Get("生命加成：") + "     " + pa.fHPCoefficient * 100 + "%\n";
        lbAttr.text += UILabelEx.Get("攻击加成：") + "     " + pa.fAckCoefficient * 100 + "%\n";
        lbAttr.text += UILabelEx.Get("防御加成：") + "     " + pa.fDefCoefficient * 100 + "%\n";
        lbAttr.text += UILabelEx.Get("速度加成：") + "     " + pa.fSepCoefficient * 100 + "%";
    }

    void ButtonChange(GameObject go)
    {
        // The outcome arrives through PetMessage's change return or change fail handler.
        PetMessage.SendChange(selectChangeID);
    }

    public override void OnButtonExit(GameObject go)
    {
        // A non-null object means a click, which returns to the main pet window; a null call only
        // closes.
        if (go != null)
        {
            base.OnButtonExit(go);
            WndPet.Create();
        }
        else
        {
            base.OnButtonExit(go);
        }
    }
}
