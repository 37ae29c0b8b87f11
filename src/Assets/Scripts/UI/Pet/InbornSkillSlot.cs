/*
 * Shows one skill's icon, hiding the sprite unless the skill ID is positive.
 */
using UnityEngine;

public class InbornSkillSlot : MonoBehaviour
{
    public UISprite spIcon;

    public void Init(int skillID)
    {
        spIcon.gameObject.SetActive(skillID > 0);
        WndPet.CreatePetSkillIcon(skillID, spIcon);
    }
}
