using UnityEngine;

public class PassiveSkillSlot : MonoBehaviour
{
    public UISprite spIcon;
    public void Init(int skillID, int petGrade)
    {
        spIcon.gameObject.SetActive(skillID > 0);
        WndPet.CreatePetSkillIcon(skillID, spIcon);
    }
}
