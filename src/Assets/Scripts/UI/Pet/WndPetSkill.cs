/*
 * Window listing pet skill names, one per line, rebuilt from PetData when it opens and on every
 * UpdateDisplay.
 */
using System.Collections;
using UnityEngine;

public class WndPetSkill : MasterWnd
{
    public UILabel lbSkills;

    protected override IEnumerator InitDisplay()
    {
        ShowSkills();
        yield return 1;
    }

    public override void UpdateDisplay(object obj)
    {
        ShowSkills();
    }

    void ShowSkills()
    {
        lbSkills.text = string.Empty;
        int[] skills = PetData.myData.petInfo.iSkillID;
        // Starts at index 2, so the first two skill slots are never listed. A null array lists
        // nothing, and IDs that are not positive or are not found by ScriptInfo are skipped.
        for (int i = 2; skills != null && i < skills.Length; ++i)
        {
            G_SkillMain skill = new G_SkillMain();
            if (skills[i] > 0 && ScriptInfo.GetSkillMain(skills[i], ref skill) > 0)
            {
                lbSkills.text += ChatInput.BytesToString(skill.szName) + "\n";
            }
        }
    }
}
