/*
 * Tracks which lord-profession button is selected, through a static reference shared by every
 * instance. InitState must run first: it takes "LordsSelect/Button2" as the current button and
 * disables its collider. Selecting another button swaps collider and background state between the
 * two and records the profession, which the static profession property exposes.
 */
using UnityEngine;

public class ButtonLords : MonoBehaviour {
    static private GameObject m_objOldButton;

	// Use this for initialization
	void Start () {
	}
    public static void InitState()
    {
        m_objOldButton = GameObject.Find("LordsSelect/Button2");
        m_objOldButton.collider.enabled = false;
    }
	// Update is called once per frame
	void Update () {
	}
    void ChangeObjectState(GameObject newObject, GameObject oldObject)
    {
        // The selected button loses its collider so it cannot be clicked again; the previous one
        // gets its collider back.
        newObject.collider.enabled = false;
        oldObject.collider.enabled = true;

        UISprite selectedBg = newObject.GetComponentInChildren<UISprite>();
        selectedBg.spriteName = "box_chuangjianjuese1";
        selectedBg.MakePixelPerfect();

        UISprite otherBg = oldObject.GetComponentInChildren<UISprite>();
        otherBg.spriteName = "box_chuangjianjuese2";
        otherBg.MakePixelPerfect();
    }
	void SelectOneProfession(LordsProfession eProfession)
	{
        ChangeObjectState(gameObject, m_objOldButton);
		m_eLordProfession = eProfession;
		m_objOldButton = gameObject;
	}
	/// <summary>
	/// Holds FirePriest until a selection is made.
	/// </summary>
	static private LordsProfession m_eLordProfession  = LordsProfession.FirePriest;
	public static LordsProfession profession
	{
		get { return m_eLordProfession; }    
	} 
}
