/*
 * Shows one activity type's name in a list entry: Create loads the prefab with the type, Ready
 * names the object after the type, and Init reads the type's configured name, decoded from UTF-8
 * and trimmed by Converter.RealTrim.
 */
using System;
using System.Text;
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
    private const string WIN_PATH = "DynamicPrefabs/Activities/ActivityItem";
    public UILabel m_lbName;
    private int m_iType = 0;
	// Use this for initialization
	void Start () {
	
	}

    public static void Create(int iType,GameObject parent,AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, WIN_PATH, iType, onFinish);
    }

    private void Ready(object param)
    {
        int indexType = (int)param;
        name = indexType.ToString();
        Init(indexType);    
    }

    private void Init(int iType)
    {
        m_iType = iType;
        G_ActiveEventType type = new G_ActiveEventType();
        ScriptInfo.GetActiveEventType(iType, ref type);
        m_lbName.text = Converter.RealTrim(Encoding.UTF8.GetString(type.cName));
    }

    public int GetActivityType()
    {
        return m_iType;
    }
}
