/*
 * Shows the equipped pet's base stats, its form's percentage bonuses, name, level, animated
 * portrait and skill slots, all read from PetData.myData.petInfo when the window initializes. Its
 * two buttons open the change and upgrade windows. The static helpers load a form's idle animation
 * into a sprite, can place a name label above it, and load skill icons; the change and gain
 * windows reuse them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WndPet : MasterWnd 
{
    public UISprite spPet;
    public UILabel lbBaseInfo;
    public UILabel lbAddInfo;
    public UILabel lbName;
    public GameObject buttonChange;
    public GameObject buttonUpgrade;
    public InbornSkillSlot[] inbornSkillSlots;
    public PassiveSkillSlot[] passiveSkillSlots;

    public enum PetFixPos
    {
        Null,
        Center,
        Bottom
    }

    PetInfo petInfo
    {
        get { return PetData.myData.petInfo; }
    }

    void Start()
    {
        CheckMasterFunc();
        // The string names the method run on click, so it must match a handler method in this
        // class.
        GlobalMethod.RegistObjectMessage(buttonChange, gameObject, "ButtonChange", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(buttonUpgrade, gameObject, "ButtonUpgrade", UIButtonMessage.Trigger.OnClick);
    }

    void Update()
    {
    }

    protected override IEnumerator InitDisplay()
    {
        PetInfo(petInfo.iGrade, petInfo.iChangeID, petInfo.iPetID);
        yield return 1;
    }

    public override void UpdateDisplay(object obj)
    {
    }

    void PetInfo(int grade, int changeID, int petID = 1041)
    {
        Debug.LogError(petID);
        // Base stats are keyed by pet ID in the high 16 bits and grade in the low bits: pet 1041
        // at grade 3 gives 68222979.
        var moid = petID * 65536 + grade;
        var baseInfo = new G_MonsterBaseInfo();
        // A result of zero or less means not found, and returning here leaves every label as it
        // was.
        if (0 >= ScriptInfo.GetMonsterBaseInfoData(moid, ref baseInfo))
        {
            Debug.LogError("can not find this pet moid = " + moid);
            return;
        }
        lbBaseInfo.text = "[6d5f2c]" + UILabelEx.Get("生命") + ":" + baseInfo.iBaseHP + "\n";
        lbBaseInfo.text += "[6d5f2c]" + UILabelEx.Get("攻击") + ":" + baseInfo.iBaseAttack + "\n";
        lbBaseInfo.text += "[6d5f2c]" + UILabelEx.Get("防御") + ":" + baseInfo.iBaseDefense + "\n";
        lbBaseInfo.text += "[6d5f2c]" + UILabelEx.Get("速度") + ":" + baseInfo.fSpeed;

        var petAdd = new G_PetAddition();
        if (0 >= ScriptInfo.GetPetAddition(changeID, ref petAdd))
        {
            Debug.LogError("change ID not found: " + changeID);
            return;
        }
        lbAddInfo.text = string.Empty;
        // Coefficients are fractions shown as percentages, so 0.15 reads 15%.
        lbAddInfo.text += petAdd.fHPCoefficient * 100 + "%\n";
        lbAddInfo.text += petAdd.fAckCoefficient * 100 + "%\n";
        lbAddInfo.text += petAdd.fDefCoefficient * 100 + "%\n";
        lbAddInfo.text += petAdd.fSepCoefficient * 100 + "%";

        lbName.text = ChatInput.BytesToString(petAdd.cName) + "\nLV." + petInfo.iGrade;
        // No label is passed, so the Bottom case only sets up the animation and moves nothing.
        CreatePetHead(changeID, spPet,  PetFixPos.Bottom);

        Debug.LogError(petAdd.iPassiveSkill);
        // Needs at least two inborn slots; only index 1 is filled here.
        inbornSkillSlots[1].Init(petAdd.iPassiveSkill);
        for (var i = 0; i < passiveSkillSlots.Length; ++i)
        {
            // Skill IDs are read two places further on, so iSkillID must hold at least
            // passiveSkillSlots.Length + 2 entries.
            passiveSkillSlots[i].Init(petInfo.iSkillID[i+2], petInfo.iGrade);
        }
    }

    void ButtonChange(GameObject go)
    {
        MasterWnd.Create("Pet/WndPetChange");
    }

    void ButtonUpgrade(GameObject go)
    {
        Create("Pet/WndPetUpgrade");
    }
    
    #region 静态函数
    /// <summary>
    /// Returns without any change when the form is unknown; all sprite work happens in the load
    /// callback, after this method has returned.
    /// </summary>
    public static void CreatePetHead(int changID, UISprite spPet, PetFixPos fixPos = PetFixPos.Null, UILabel lbName = null)
    {
        var pa = new G_PetAddition();
        if (0 >= ScriptInfo.GetPetAddition(changID, ref pa))
        {
            return;
        }
        
        // The atlas path repeats the template ID: iTID 12 loads ".../Monsters/12/mo12".
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Monsters/" + pa.iTID + "/mo" + pa.iTID, spPet,
            delegate(UIAtlas atlas, UISprite sp)
            {
                if (sp != null)
                {
                    sp.spriteName = "daiji_1";
                    spPet.MakePixelPerfect();
                    var anim = sp.gameObject.GetComponent<UISpriteAnimationEx>();
                    if (anim == null)
                    {
                        anim = sp.gameObject.AddComponent<UISpriteAnimationEx>();
                    }
                    // Loops frames named with the "daiji_" prefix at 6 frames per second, reusing
                    // an existing animation component when there is one.
                    anim.mFPS = 6;
                    anim.m_bIsLoop = true;
                    anim.namePrefix = "daiji_";

                    switch (fixPos)
                    {
                        case PetFixPos.Center:
                            var spInfo = new UISpriteInfo();
                            spInfo.Init(sp);
                            // imageCenter.y already includes the current y, so the new y is just
                            // the negated center offset and the visible center lands on the
                            // parent's origin whatever y was before.
                            sp.transform.localPosition = new Vector3(sp.transform.localPosition.x,
                            sp.transform.localPosition.y - spInfo.imageCenter.y, sp.transform.localPosition.z);
                            break;
                        // Without a label this case does nothing more; the sprite itself is not
                        // moved here.
                        case PetFixPos.Bottom:
                            var spInfo2 = new UISpriteInfo();
                            spInfo2.Init(sp);
                            if (lbName != null)
                            {
                                lbName.text = ChatInput.BytesToString(pa.cName);
                                // Places the name 10 units above the image top, adding the
                                // parent's y because imageTop carries only an offset.
                                lbName.transform.localPosition = new Vector3(0, (sp.transform.parent.localPosition.y + spInfo2.imageTop.y) + 10, 0);
                            }
                            break;
                    }
                }
            }
        );
    }

    public static void CreatePetSkillIcon(int skillID, UISprite spSkill)
    {
        // Zero or negative IDs mean an empty slot and leave the icon unchanged.
        if (skillID <= 0)
        {
            return;
        }
        var skMain = new G_SkillMain();
        if (0 >= ScriptInfo.GetSkillMain(skillID, ref skMain))
        {
            Debug.LogError("skill no found : id = " + skillID);
            return;
        }

        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill", null,
            delegate(UIAtlas atlas, UISprite sp)
            {
                // The atlas is loaded with no target sprite, so it is assigned here; icon 7
                // becomes sprite "sk_7".
                spSkill.atlas = atlas;
                spSkill.spriteName = "sk_" + skMain.iIcon;
                spSkill.MakePixelPerfect();
            }
        );
    }

    public static void Create()
    {
        Create("Pet/WndPet");
    }
    #endregion
}
