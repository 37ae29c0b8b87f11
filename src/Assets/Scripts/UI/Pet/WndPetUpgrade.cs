/*
 * Window showing the pet's grade and experience from PetData, refreshed when it opens and on
 * UpdateDisplay. Start wires the upgrade button, and each click sends one unit of the fixed food
 * item through PetMessage.
 */
using System.Collections;
using UnityEngine;

public class WndPetUpgrade : MasterWnd
{
    public const int PET_FOOD_ITEM_ID = 5001;
    public UILabel lbGrade;
    public UILabel lbExp;
    public GameObject buttonUpgrade;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonUpgrade, gameObject, "ButtonUpgrade", UIButtonMessage.Trigger.OnClick);
    }

    protected override IEnumerator InitDisplay()
    {
        ShowInfo();
        yield return 1;
    }

    public override void UpdateDisplay(object obj)
    {
        ShowInfo();
    }

    void ShowInfo()
    {
        lbGrade.text = "LV." + PetData.myData.petInfo.iGrade;
        lbExp.text = UILabelEx.Get("经验") + ":" + PetData.myData.petInfo.iExp;
    }

    void ButtonUpgrade(GameObject go)
    {
        PetMessage.SendUpgrade(PET_FOOD_ITEM_ID, 1);
    }
}
