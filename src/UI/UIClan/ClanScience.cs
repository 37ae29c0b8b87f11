/*
 * Renders one team technology card, identified by an int, and gates its upgrade button. Init looks
 * up the definition with G_GetFightTeamBless and reads the player's current grade for it. It also
 * gets the grade cap allowed by the team's grade, then formats the value text and loads the icon
 * in one of two ways depending on iAdditionType. OnButtonScienceUpGrade repeats the grade checks
 * on click. It opens ClanDlgBless only when the current grade is below both the definition's
 * maximum and the team-grade cap.
 */
using System;
using UnityEngine;

public class ClanScience : Obj<int>
{
    public static Vector2 Size = new Vector2(175, 185);
    public const string PATH = "DynamicPrefabs/UIUnit/ClanScience";
    public UILabel lbdes;
    public UILabel lbValue;
    public UILabel lbName;
    public UIImageButton btnUp;
    public UISprite spIcon;

    // Use this for initialization
    void Start()
    {
        // Routes the upgrade button's click to OnButtonScienceUpGrade on this card.
        GlobalMethod.RegistObjectMessage(btnUp.gameObject, gameObject, "OnButtonScienceUpGrade", UIButtonMessage.Trigger.OnClick, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnButtonScienceUpGrade()
    {
        // Data is the technology ID given to Init; the player's current grade for it is read from
        // PlayerData under 24.
        NumberScience science = PlayerData.MyData.GetData<NumberScience>(24, Data);
        G_FightTeamBless ftBless = new G_FightTeamBless();
        FightTeamStructs.G_GetFightTeamBless(Data, ref ftBless); 
        CMD_G_FightTeamBase ft = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
        // Checks run in order, so reaching iMaxGrade wins over the team-grade cap. Example: with
        // iMaxGrade 10 and cap 3, grade 3 gives the team-level toast, grade 2 opens the dialog and
        // grade 10 gives the max-level toast.
        int bulimit = FightTeamStructs.GetBlessUpperGradeByFTGrade(Data, ft.iGrade);
        if (science.iScienceGrade >= ftBless.iMaxGrade)
            Toast.Show(UILabelEx.Get("科技已达到等级上限"), null, "DynamicPrefabs/UIToast/Toast");
        else if(science.iScienceGrade < bulimit)
            ClanDlgBless.Show(Unit.goTemp, Data);
        else
            Toast.Show(UILabelEx.Get("需要提升战队等级才可以升级该科技。"), null, "DynamicPrefabs/UIToast/Toast");
    }

    public override void Init(int data)
    {
        base.Init(data);
        G_FightTeamBless ftBless = new G_FightTeamBless();
        // A zero return leaves every label, the icon and the button untouched.
        if (FightTeamStructs.G_GetFightTeamBless(data, ref ftBless) != 0)
        {
            CMD_G_FightTeamBase ft = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
            lbName.text = Converter.RealTrim(ref ftBless.cName);
            lbdes.text = Converter.RealTrim(ref ftBless.cDescribe);
            NumberScience science = PlayerData.MyData.GetData<NumberScience>(24, Data);
            int bulimit = FightTeamStructs.GetBlessUpperGradeByFTGrade(data, ft.iGrade);
            // For this type the value grows with the triangular sum from modulus: fAttrVal 2 at
            // LV3 shows +12, i.e. 2 × 6. The text shows the grade, then the cap in brackets, with
            // NGUI colour markup around the level.
            if (ftBless.iAdditionType == (uint)EFTAdditionType.EFTAT_SERVICEDEF)
            {
                lbValue.text = string.Format("[692a00]LV{0}[-]({1})\n+{2}", science.iScienceGrade,
                                             bulimit, ftBless.fAttrVal * modulus(science.iScienceGrade));
                // Once the ICOItem atlas is loaded, the icon sprite is set from cPicName.
                AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", spIcon,
                    delegate(UIAtlas atlas, UISprite sp)
                    {
                        sp.spriteName = Converter.Bytes2String(ftBless.cPicName);
                    });
            }
            else if (ftBless.iAdditionType == (uint)EFTAdditionType.EFTAT_SETVHP)
            {
                // This type grows linearly with grade. For EHA_ORE_SPEEDADD the value is scaled by
                // 100 and printed with two decimals, then trailing zeros and the dot are trimmed
                // and % is added. For example, 0.05 at LV3 gives 15.00, then 15, then 15%, and
                // 0.025 at LV1 gives 2.5%. Trimming stops at the dot, so 10.00 keeps its integer
                // zero.
                string str = ftBless.iAttrID == (int)EHeroAttr.EHA_ORE_SPEEDADD ? (ftBless.fAttrVal * 100 * science.iScienceGrade).ToString("0.00") : (ftBless.fAttrVal * science.iScienceGrade).ToString();
                if (ftBless.iAttrID == (int)EHeroAttr.EHA_ORE_SPEEDADD)
                    str = str.TrimEnd(new[] { '0' }).TrimEnd(new[] { '.' }) + "%";
                lbValue.text = string.Format("[692a00]LV{0}[-]({1})\n+{2}", science.iScienceGrade,
                                             bulimit, str);
                // The icon atlas is chosen by iAdditionObj and the sprite is resized to 60x60. Any
                // other iAdditionType leaves lbValue and the icon unset.
                BuildingDataInfo.GetBuildingAtalas((int)ftBless.iAdditionObj,
                    delegate(System.Object atlas)
                    {
                        spIcon.atlas = (UIAtlas)atlas;
                        GlobalMethod.AdjustIconSize(spIcon, 60, 60);
                    });
            }
            // Below the required team grade the button is only greyed; its collider is enabled
            // only in the other branch. A technology still at grade 0 also has its value text
            // replaced by the red team-grade requirement.
            if (ft.iGrade < ftBless.iTeamGrade)
            {
                GlobalMethod.SetImageButtonSkin(btnUp, "bt_hui", "bt_hui", "bt_hui");
                if (science.iScienceGrade == 0)
                    lbValue.text =  UILabelEx.Format("[FF0000]需要战队\\n等级{0}[-]",ftBless.iTeamGrade);
            }
            else
            {
                GlobalMethod.SetImageButtonSkin(btnUp, "bt_lv", "bt_lv", "bt_cheng");
                btnUp.collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Sums 1..n, i.e. n(n+1)/2: 3 gives 6 and 4 gives 10, while zero or negative n gives 0.
    /// </summary>
    private int modulus(int n)
    {
        int sum = 0;
        for(int i=1;i<n+1;i++)
        {
            sum += i;
        }
        return sum;
    }
}
