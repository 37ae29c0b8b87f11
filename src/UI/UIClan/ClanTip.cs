/*
 * Clan summary tip built on BaseTip. Show copies the ref argument into a local because a lambda
 * cannot capture a ref parameter, then fills the name, member count and rank once the prefab
 * loads. canClose toggles the collider that click-to-hide depends on.
 */
using UnityEngine;

public class ClanTip : BaseTip
{
    public const string PATH = "DynamicPrefabs/UIUnit/ClanTip";
    public UILabel lbName;
    public UILabel lbMember;
    public UILabel lbRank;

    public static void Show(GameObject parent, ref CMD_G_FightTeamInfo info, bool canClose)
    {
        CMD_G_FightTeamInfo data = info;
        AssetBundleLoader.AddChild(parent, PATH, null, delegate(GameObject go)
            {
                ClanTip tip = go.GetComponent<ClanTip>();
                tip.lbName.text = Converter.RealTrim(data.cFightTeamName);
                // Capacity is hard-coded as 6, so 4 members reads 4/6.
                tip.lbMember.text = UILabelEx.Get("人数：") + data.iCount + "/" + 6;
                tip.lbRank.text = UILabelEx.Get("排名：") + data.iTop;
                go.collider.enabled = canClose;
            });
    }
}
