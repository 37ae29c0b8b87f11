/*
 * Lookup tables that map pet upgrade, skill and change result codes to the text shown to the
 * player. Codes not listed here have no entry: indexing a table with such a code throws
 * KeyNotFoundException, while TryGetValue returns false for it.
 */
using System.Collections.Generic;

public static class GSTR
{
    public static Dictionary<ENUM_PET_UPGRADE, string> dictPetUpgradeErrorTxt = new Dictionary<ENUM_PET_UPGRADE, string>
    {
        { ENUM_PET_UPGRADE.PET_UPGRADE_NO_PET, "还没有宠物" },
        { ENUM_PET_UPGRADE.PET_UPGRADE_NO_ITEM, "宠物口粮不足" },
        { ENUM_PET_UPGRADE.PET_UPGRADE_MAX_GRADE, "宠物已达到最高等级" },
        { ENUM_PET_UPGRADE.PET_UPGRADE_MASTER_GRADE, "宠物等级不能超过领主等级" },
    };

    public static Dictionary<ENUM_PET_SKILL, string> dictPetSkillErrorTxt = new Dictionary<ENUM_PET_SKILL, string>
    {
        { ENUM_PET_SKILL.PET_SKILL_NO_PET, "还没有宠物" },
        { ENUM_PET_SKILL.PET_SKILL_NO_ITEM, "没有该技能书" },
        { ENUM_PET_SKILL.PET_SKILL_BAR_LOCKED, "技能栏尚未开启" },
        { ENUM_PET_SKILL.PET_SKILL_NOT_BOOK, "该物品不是技能书" },
    };

    public static Dictionary<ENUM_PET_CHANGE, string> dictPetChangeErrorTxt = new Dictionary<ENUM_PET_CHANGE, string>
    {
        { ENUM_PET_CHANGE.PET_CHANGE_NO_PET, "还没有宠物" },
        { ENUM_PET_CHANGE.PET_CHANGE_NOT_OWNED, "还没有获得该幻化" },
        { ENUM_PET_CHANGE.PET_CHANGE_IN_USE, "已是当前幻化" },
    };
}
