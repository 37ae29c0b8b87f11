/// <summary>
/// Skill slot whose two-argument Init shows the icon through the base Init.
/// </summary>
public class PassiveSkillSlot : InbornSkillSlot
{
    public void Init(int skillID, int petGrade)
    {
        Init(skillID);
    }
}
