/*
 * Popup that announces a newly obtained pet form with its name and animated portrait; both buttons
 * close it.
 */
using UnityEngine;

public class WndPetGain : BaseWnd
{
    public UISprite spPet;
    public UILabel lbName;
    public GameObject btExit;
    public GameObject btOK;

    // Use this for initialization
    void Start()
    {
        GlobalMethod.RegistObjectMessage(btExit, gameObject, "ButtonExit");
        GlobalMethod.RegistObjectMessage(btOK, gameObject, "ButtonExit");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(int changeID)
    {
        var petAdd = new G_PetAddition();
        // The lookup result is not checked; on a miss CreatePetHead also returns without changes.
        ScriptInfo.GetPetAddition(changeID, ref petAdd);
        lbName.text = ChatInput.BytesToString(petAdd.cName);
        WndPet.CreatePetHead(changeID, spPet, WndPet.PetFixPos.Bottom);
    }

    void ButtonExit(GameObject go)
    {
        OnClose();
        // bFirstGet is set when the first pet arrives, so the main pet window opens only after
        // that popup.
        if (PetData.myData.bFirstGet)
        {
            PetData.myData.bFirstGet = false;
            WndPet.Create();

        }
    }

    public static void Create(int changeID)
    {
        // The popup goes under the object found by this name, and Init runs once the prefab has
        // loaded.
        AssetBundleLoader.AddChild(GameObject.Find("PanelUI 2 MessageBox"), "DynamicPrefabs/Pet/WndPetGain", null, delegate(GameObject go)
        {
            go.GetComponent<WndPetGain>().Init(changeID);
        });
    }
}
